/*
 * Tests the admin catalog pages under /QuanLyDanhMuc. Each test gets a signed-in client from
 * Admin(), fetches an edit form, posts it back with fields overridden, and inspects the list page
 * that the save returns. Row and RowId find a table row by the exact text of one cell and read its
 * record id, and later steps reuse that id to edit, toggle or link records. Ok and Err are the
 * status paragraphs a save writes.
 */
using Xunit;
using static Site.Tests.PostTests;

namespace Site.Tests
{
    public class CatalogTests
    {
        /// <summary>
        /// Saves render one of these paragraphs, so a test can tell success from rejection without
        /// parsing the rest of the page.
        /// </summary>
        internal const string Ok = "<p id=\"msg\">ok</p>", Err = "<p id=\"msg\">err</p>";

        /// <summary>
        /// Text must be the whole content of a cell, with "&gt;" before it and "&lt;" after it. The
        /// tempered group keeps the match inside one row, and group 1 ends just before that row's
        /// &lt;/tr&gt;. Example: "&lt;tr&gt;&lt;td&gt;5&lt;/td&gt;&lt;td&gt;Muc
        /// A&lt;/td&gt;&lt;/tr&gt;" with text "Muc A" yields
        /// "&lt;tr&gt;&lt;td&gt;5&lt;/td&gt;&lt;td&gt;Muc A&lt;/td&gt;".
        /// </summary>
        internal static string Row(string page, string text) => Site.Match(page, "(?s)(<tr>(?:(?!</tr>).)*>" + text + "<.*?)</tr>");

        /// <summary>
        /// Relies on the record id being the first cell made only of digits; for the example row
        /// this gives "5".
        /// </summary>
        internal static string RowId(string page, string text) => Site.Match(Row(page, text), "<td>(\\d+)</td>");

        [Fact]
        public void CategoriesAddEditShowHide()
        {
            var s = Admin();
            string form = s.Get("/QuanLyDanhMuc/ChangeCategores"), top = "Muc " + Id(), sub = "Muc " + Id();
            // Value 0 is the option a top-level category uses as its CAT_LVL1 parent.
            Assert.Contains("<option value=\"0\">", form);
            string list = s.Post("/QuanLyDanhMuc/SaveCategory", form, "ID", "0", "MENU_ID", "", "CAT_NUMBER", "7", "CAT_NAME", top, "CAT_LVL1", "0", "STATUS_ID", "true", "DISPLAY_HOME", "false");
            Assert.Contains(Ok, list);
            string id = RowId(list, top);
            Assert.Contains("<td>Hiển thị</td>", Row(list, top));
            form = s.Get("/QuanLyDanhMuc/ChangeCategores");
            Assert.Contains("value=\"" + id + "\">" + top + "<", form);
            // CAT_LVL1 is set to the new category's id, so the sub row must show number 8, its
            // name and that parent id; STATUS_ID false lists it as "Ẩn", whereas true gave "Hiển
            // thị".
            list = s.Post("/QuanLyDanhMuc/SaveCategory", form, "ID", "0", "CAT_NUMBER", "8", "CAT_NAME", sub, "CAT_LVL1", id, "STATUS_ID", "false", "DISPLAY_HOME", "false");
            Assert.Contains("<td>8</td><td>" + sub + "</td><td>" + id + "</td>", list);
            Assert.Contains("<td>Ẩn</td>", Row(list, sub));

            // Passing cat_id loads the stored values into the form, including the checked status
            // box, and posting with ID set to that id updates the record in place.
            form = s.Get("/QuanLyDanhMuc/ChangeCategores?cat_id=" + id);
            Assert.Contains("value=\"" + top + "\"", form);
            Assert.Contains("checked=\"checked\" id=\"STATUS_ID\"", form);
            list = s.Post("/QuanLyDanhMuc/SaveCategory", form, "ID", id, "CAT_NUMBER", "3", "CAT_NAME", top + " sua", "CAT_LVL1", "0", "STATUS_ID", "true", "DISPLAY_HOME", "true");
            Assert.Contains("<td>" + id + "</td><td>3</td><td>" + top + " sua</td>", list);

            // Later Row lookups must use the edited name.
            top += " sua";
            s.Get("/QuanLyDanhMuc/UpstatusCat?cat_id=" + id); // a link from another page hides nothing
            list = s.Get("/QuanLyDanhMuc/Index");
            Assert.Contains("<td>Hiển thị</td>", Row(list, top));
            // Each POST of UpstatusCat flips the status, so two posts in a row go hidden and then
            // shown again.
            Assert.Contains("<td>Ẩn</td>", Row(s.Post("/QuanLyDanhMuc/UpstatusCat?cat_id=" + id, list), top));
            Assert.Contains("<td>Hiển thị</td>", Row(s.Post("/QuanLyDanhMuc/UpstatusCat?cat_id=" + id, list), top));

            string bad = "Muc " + Id();
            // A non-numeric CAT_NUMBER is rejected: the response is Err, the client stays on the
            // edit form's path, and the name never reaches the list.
            Assert.Contains(Err, s.Post("/QuanLyDanhMuc/SaveCategory", form, "ID", "0", "CAT_NUMBER", "abc", "CAT_NAME", bad, "CAT_LVL1", "0", "STATUS_ID", "true", "DISPLAY_HOME", "false"));
            Assert.Equal("/QuanLyDanhMuc/ChangeCategores", s.LastUri.AbsolutePath);
            Assert.DoesNotContain(bad, s.Get("/QuanLyDanhMuc/Index"));
        }

        [Fact]
        public void MenuAddEditSwitch()
        {
            var s = Admin();
            string form = s.Get("/QuanLyDanhMuc/Changemenu"), top = "Menu " + Id(), sub = "Menu " + Id();
            // Status 11 is the hidden option, and status 1 renders as "Hiển thị" in the edited row
            // below.
            Assert.Contains("<option value=\"11\">Ẩn</option>", form);
            string list = s.Post("/QuanLyDanhMuc/SaveMenu", form, "ID", "0", "PARENT_ID", "0", "MENU_NAME", top, "ICON_CSS", "", "URL", "/a", "STATUS_ID", "1", "STT", "1", "DISPLAY_FOOTER", "true");
            Assert.Contains(Ok, list);
            string id = RowId(list, top);
            form = s.Get("/QuanLyDanhMuc/Changemenu");
            list = s.Post("/QuanLyDanhMuc/SaveMenu", form, "ID", "0", "PARENT_ID", id, "MENU_NAME", sub, "URL", "/b", "STATUS_ID", "11", "STT", "2", "DISPLAY_FOOTER", "false");
            // Cells run name, parent id, URL, STT and status, which shows the sub menu stored
            // PARENT_ID as the first menu's id.
            Assert.Contains("<td>" + sub + "</td><td>" + id + "</td><td>/b</td><td>2</td><td>Ẩn</td>", list);

            form = s.Get("/QuanLyDanhMuc/Changemenu?mnu_id=" + id);
            Assert.Contains("value=\"" + top + "\"", form);
            list = s.Post("/QuanLyDanhMuc/SaveMenu", form, "ID", id, "PARENT_ID", "0", "MENU_NAME", top + " sua", "URL", "/c", "STATUS_ID", "1", "STT", "5", "DISPLAY_FOOTER", "true");
            Assert.Contains("<td>" + id + "</td><td>" + top + " sua</td><td>0</td><td>/c</td><td>5</td><td>Hiển thị</td>", list);
            top += " sua";
            s.Get("/QuanLyDanhMuc/UpstatusMenu?mnu_id=" + id); // a link from another page hides nothing
            list = s.Get("/QuanLyDanhMuc/Menu");
            Assert.Contains("<td>Hiển thị</td>", Row(list, top));
            Assert.Contains("<td>Ẩn</td>", Row(s.Post("/QuanLyDanhMuc/UpstatusMenu?mnu_id=" + id, list), top));
            Assert.Contains("<td>Hiển thị</td>", Row(s.Post("/QuanLyDanhMuc/UpstatusMenu?mnu_id=" + id, list), top));

            // A non-numeric STT makes the save fail, and the list must not contain a cell holding
            // that name.
            Assert.Contains(Err, s.Post("/QuanLyDanhMuc/SaveMenu", form, "ID", "0", "PARENT_ID", "0", "MENU_NAME", "x" + id, "STATUS_ID", "1", "STT", "abc"));
            Assert.DoesNotContain(">x" + id + "<", s.Get("/QuanLyDanhMuc/Menu"));
        }

        /// <summary>
        /// Four catalogs share one flow. The arguments are the list action, form action, edit query
        /// key, save action and name field, plus an optional second field. When the second field is
        /// null, a filler field "x" is posted and no extra cell is expected.
        /// </summary>
        [Theory]
        [InlineData("Capxetxu", "Changecapxetxu", "cxx_id", "SaveCapxetxu", "NAME_LEVEL", null)]
        [InlineData("Loaitailieu", "Changeloaitailieu", "doctype_id", "SaveLoaitailieu", "NAME", null)]
        [InlineData("Donvi", "Changedonvi", "dv_id", "SaveDonvi", "NAME", "DISTRICT")]
        [InlineData("Loaicauhoi", "Changeloaicauhoi", "lch_id", "SaveLoaicauhoi", "NAME", "DESCRIPTION")]
        public void SimpleCatalogAddEdit(string list, string change, string param, string save, string name, string other)
        {
            var s = Admin();
            string a = list + " " + Id(), b = list + " " + Id(), c = "/QuanLyDanhMuc/";
            // The form is fetched fresh for each save; a second record b is added so the test can
            // check that editing a leaves b in the list.
            string page = s.Post(c + save, s.Get(c + change), "ID", "0", name, a, other ?? "x", "Mot");
            Assert.Contains(Ok, page);
            page = s.Post(c + save, s.Get(c + change), "ID", "0", name, b, other ?? "x", "Hai");
            string id = RowId(page, a), extra = other == null ? "" : "<td>Mot</td>";
            Assert.Contains("<td>" + id + "</td><td>" + a + "</td>" + extra, page);
            // The edit form must carry the record's id in its hidden ID field, or the next post
            // would create a new record instead of updating.
            string form = s.Get(c + change + "?" + param + "=" + id);
            Assert.Contains("name=\"ID\" value=\"" + id + "\"", form);
            Assert.Contains("value=\"" + a + "\"", form);
            page = s.Post(c + save, form, "ID", id, name, a + " sua", other ?? "x", "Ba");
            Assert.Contains("<td>" + id + "</td><td>" + a + " sua</td>" + (other == null ? "" : "<td>Ba</td>"), page);
            Assert.Contains(">" + b + "<", s.Get(c + list));
        }
    }
}
