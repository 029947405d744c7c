/*
 * Exercises the content admin pages end to end: procedures and their files, documents, legal
 * questions, videos, links and trial schedules. xUnit builds a new instance per test, so each test
 * gets its own signed-in Site and its own 8-character id suffix on every name it creates. Get,
 * Post and Files decode HTML entities so Vietnamese text can be matched literally. Records are
 * created through the pages, then found again by their row and by the numeric id in that row's
 * links.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    public class ContentTests
    {
        private readonly Site site = new Site();
        /// <summary>
        /// The first 8 hex digits of a GUID keep this test's names from matching rows left by other
        /// tests or earlier runs.
        /// </summary>
        private readonly string id = Guid.NewGuid().ToString("N").Substring(0, 8);

        public ContentTests() { site.Login(); }

        // The table row holding text ("" when there is none).
        private static string Row(string page, string text) =>
            Regex.Match(page, "<tr>(?:(?!</tr>).)*" + Regex.Escape(text) + "(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value;

        /// <summary>
        /// Files sends through PostFiles, and values written as "file:name" are passed on exactly
        /// as given.
        /// </summary>
        private string Get(string url) => WebUtility.HtmlDecode(site.Get(url));
        private string Post(string url, string form, params string[] f) => WebUtility.HtmlDecode(site.Post(url, form, f));
        private string Files(string url, string form, params string[] f) => WebUtility.HtmlDecode(site.PostFiles(url, form, f));

        /// <summary>
        /// Returns the status text, such as "ok", "err" or "errfile", that saves render.
        /// </summary>
        private static string Msg(string page) => Site.Match(page, "<p id=\"msg\">([^<]*)</p>");
        /// <summary>
        /// Reads the digits after key= in a link, so "thu_tuc_id=57" with key "thu_tuc_id" gives
        /// "57".
        /// </summary>
        private static string Id(string text, string key) => Site.Match(text, key + "=(\\d+)");
        /// <summary>
        /// Finds the option whose label starts with name and returns its numeric value.
        /// </summary>
        private static string Opt(string page, string name) => Site.Match(page, "<option value=\"(\\d+)\">" + name + "<");

        /// <summary>
        /// Creates a field category under parent 11, then refetches the procedure form so that
        /// category appears as a LINH_VUC_ID option. It then saves a procedure at level 2 and
        /// returns the id parsed from the new row's link.
        /// </summary>
        private int NewProcedure(string name)
        {
            string form = Get("/ThuTuc/ThayDoiThuTuc");
            Post("/QuanLyDanhMuc/SaveCategory", form, "ID", "0", "CAT_NAME", "Lĩnh vực " + id, "CAT_NUMBER", "1", "CAT_LVL1", "11", "STATUS_ID", "true");
            form = Get("/ThuTuc/ThayDoiThuTuc");
            string page = Post("/ThuTuc/LuuThuTuc", form, "ID", "0", "TEN_THU_TUC", name, "MA_THU_TUC", "M" + id, "LINH_VUC_ID", Opt(form, "Lĩnh vực " + id), "CAP_THUC_HIEN", "2");
            Assert.Equal("ok", Msg(page));
            return int.Parse(Id(Row(page, name), "thu_tuc_id"));
        }

        [Fact]
        public void ProcedureIsListedWithLevelFieldAndAddressAndEdited()
        {
            int tt = NewProcedure("Cấp bản sao " + id);
            // Level 2 lists as "Cấp huyện". The page address is derived from the name: "Cấp bản
            // sao " + id with procedure 57 becomes
            // "/Danh-muc-thu-tuc-hanh-chinh/cap-ban-sao-<id>-57.html". Diacritics are dropped,
            // words are hyphenated and the id is appended.
            string row = Row(Get("/ThuTuc/Index"), "Cấp bản sao " + id);
            Assert.Contains("<td>Cấp huyện</td><td>Lĩnh vực " + id + "</td>", row);
            Assert.Contains("/Danh-muc-thu-tuc-hanh-chinh/cap-ban-sao-" + id + "-" + tt + ".html", row);

            string form = Get("/ThuTuc/ThayDoiThuTuc?thu_tuc_id=" + tt);
            // Reuses the field already selected in the stored procedure, so the edit keeps its
            // category.
            string cat = Site.Match(form, "<option selected=\"selected\" value=\"(\\d+)\">Lĩnh vực");
            // Renaming changes the address slug, level 3 shows as "Cấp xã", and the fee text
            // appears on the detail page.
            string page = Post("/ThuTuc/LuuThuTuc", form, "ID", tt.ToString(), "TEN_THU_TUC", "Đổi tên " + id, "MA_THU_TUC", "M" + id, "LINH_VUC_ID", cat, "CAP_THUC_HIEN", "3", "PHI_LE_PHI", "Miễn phí");
            Assert.Contains("/doi-ten-" + id + "-" + tt + ".html", Row(page, "Đổi tên " + id));
            page = Get("/ThuTuc/XemThuTuc?thu_tuc_id=" + tt);
            Assert.Contains("Cấp xã", page);
            Assert.Contains("<td>Miễn phí</td>", page);

            // Without a name the address cannot be made: the insert is rolled back.
            page = Post("/ThuTuc/LuuThuTuc", form, "ID", "0", "TEN_THU_TUC", "", "MA_THU_TUC", "X" + id, "LINH_VUC_ID", cat, "CAP_THUC_HIEN", "1");
            Assert.Equal("err", Msg(page));
            Assert.DoesNotContain("X" + id, page);
        }

        [Fact]
        public void ProcedureFileIsUploadedThenLinkedToAnother()
        {
            int first = NewProcedure("Thủ tục A " + id), second = NewProcedure("Thủ tục B " + id);
            // Two uploads under one name produce two rows on the upload host. Fetching each path
            // must return the original file name as the body, and the names are sorted because row
            // order is not fixed.
            string page = Files("/ThuTuc/LuuTaiLieu", Get("/ThuTuc/ThemTaiLieu?thu_tuc_id=" + first), "ThuTucID", first.ToString(), "FileName", "Mẫu A " + id, "uploadFile", "file:a.pdf", "uploadFile", "file:c.pdf", "TAI_LIEU_ID", "0");
            Assert.Equal("ok", Msg(page));
            var files = Regex.Matches(page, "href=\"http://uploaddoc.example(/uploadfile/thu_tuc_hanh_chinh/[^\"]+\\.pdf)\">Mẫu A " + id).Cast<Match>().Select(m => Get(m.Groups[1].Value));
            Assert.Equal(new[] { "a.pdf", "c.pdf" }, files.OrderBy(f => f));

            string form = Get("/ThuTuc/ThemTaiLieu?thu_tuc_id=" + second);
            page = Files("/ThuTuc/LuuTaiLieu", form, "ThuTucID", second.ToString(), "FileName", "Mẫu B " + id, "uploadFile", "file:b.doc", "TAI_LIEU_ID", Opt(form, "Mẫu A " + id));
            Assert.Contains(">Mẫu A " + id + "</a>", page);
            Assert.Contains(">Mẫu B " + id + "</a>", page);
            Assert.DoesNotContain(">Mẫu B " + id + "</a>", Get("/ThuTuc/ThemTaiLieu?thu_tuc_id=" + first));
        }

        [Fact]
        public void DocumentsOfATypeAreAddedEditedAndSwitched()
        {
            // The document type is created through the catalog save action, posted from the
            // document form page.
            Post("/QuanLyDanhMuc/SaveLoaitailieu", Get("/Tailieu/ChangerTaiLieu"), "ID", "0", "NAME", "Loại " + id);
            string type = Id(Row(Get("/Tailieu/Index"), "Loại " + id), "dc_tp_id");
            string form = Get("/Tailieu/ChangerTaiLieu?dc_tp_id=" + type);
            // Without FILE_ATTACH a new document is refused with "errfile" and never listed.
            Assert.Equal("errfile", Msg(Files("/Tailieu/SaveDocument", form, "ID", "0", "NAME", "Không tệp " + id, "DOCUMENT_TYPE_ID", type)));
            Files("/Tailieu/SaveDocument", form, "ID", "0", "NAME", "Văn bản 1 " + id, "DESCRIPTION", "Mô tả", "DOCUMENT_TYPE_ID", type, "FILE_ATTACH", "file:vb1.pdf");
            string page = Files("/Tailieu/SaveDocument", form, "ID", "0", "NAME", "Văn bản 2 " + id, "DOCUMENT_TYPE_ID", type, "FILE_ATTACH", "file:vb2.pdf");
            Assert.DoesNotContain("Không tệp " + id, page);
            Assert.Contains("<td>Văn bản 1 " + id + "</td><td>Mô tả</td>", page);
            string dc = Id(Row(page, "Văn bản 2 " + id), "dc_id");

            form = Get("/Tailieu/ChangerTaiLieu?dc_id=" + dc);
            // Editing without a new file keeps vb2.pdf attached and the row shows "Có"; one
            // UpdateStatus post then turns it to "Không".
            page = Files("/Tailieu/SaveDocument", form, "ID", dc, "NAME", "Sửa " + id, "DOCUMENT_TYPE_ID", type);
            Assert.Contains("Có", Row(page, "Sửa " + id));
            Assert.Contains(">vb2.pdf</a>", Get("/Tailieu/ChangerTaiLieu?dc_id=" + dc));
            Assert.Contains("Không", Row(Post("/Tailieu/UpdateStatus?dc_id=" + dc, page), "Sửa " + id));
        }

        [Fact]
        public void QuestionsAreAnsweredSwitchedFilteredAndDeleted()
        {
            Post("/QuanLyDanhMuc/SaveLoaicauhoi", Get("/Quanlyvideo/ChangerVideo"), "ID", "0", "NAME", "Hình sự " + id);
            string form = Get("/Cauhoiphapluat/ChangerAnw");
            string type = Opt(form, "Hình sự " + id);
            // Without ANSWER_TYPE_ID and RESPOND the save is refused and the question is not
            // listed.
            Assert.Equal("err", Msg(Post("/Cauhoiphapluat/SaveAnswer", form, "ID", "0", "NAME", "Không trả lời " + id, "QUESTION", "?")));
            foreach (var n in new[] { "Hỏi 1 ", "Hỏi 2 " })
                Post("/Cauhoiphapluat/SaveAnswer", form, "ID", "0", "NAME", n + id, "QUESTION", "Câu hỏi " + n, "ANSWER_TYPE_ID", type, "RESPOND", "Trả lời");
            string page = Get("/Cauhoiphapluat/Index");
            Assert.DoesNotContain("Không trả lời " + id, page);
            Assert.Contains("<td>Hình sự " + id + "</td>", Row(page, "Hỏi 1 " + id));
            string q = Id(Row(page, "Hỏi 1 " + id), "anw_id");
            // The waiting counter is read before the toggle so the test can expect it to rise by
            // exactly one.
            int waiting = int.Parse(Site.Match(page, "chotraloi\">(\\d+)"));

            // The toggle marks the answered question as unanswered. The st_id=0 filter afterwards
            // lists only unanswered ones, so question 2 is absent.
            page = Post("/Cauhoiphapluat/UpstatusAnw?anw_id=" + q, page);
            Assert.Contains("Chưa trả lời", Row(page, "Hỏi 1 " + id));
            Assert.Equal(waiting + 1, int.Parse(Site.Match(page, "chotraloi\">(\\d+)")));
            page = Get("/Cauhoiphapluat/Index?st_id=0");
            Assert.Contains("Hỏi 1 " + id, page);
            Assert.DoesNotContain("Hỏi 2 " + id, page);

            // Answering (saving) an unanswered question marks it answered again.
            Post("/Cauhoiphapluat/SaveAnswer", form, "ID", q, "NAME", "Hỏi 1 " + id, "QUESTION", "Sửa", "RESPOND", "Đã trả lời lại");
            Assert.DoesNotContain("Hỏi 1 " + id, Get("/Cauhoiphapluat/Index?st_id=0"));
            Assert.Contains("Đã trả lời lại", Get("/Cauhoiphapluat/ChangerAnw?anw_id=" + q));
            Get("/Cauhoiphapluat/DeleteAnw?anw_id=" + q); // a link from another page deletes nothing
            page = Get("/Cauhoiphapluat/Index");
            Assert.Contains("Hỏi 1 " + id, page);
            // A POST deletes only the chosen question and leaves question 2 listed.
            page = Post("/Cauhoiphapluat/DeleteAnw?anw_id=" + q, page);
            Assert.DoesNotContain("Hỏi 1 " + id, page);
            Assert.Contains("Hỏi 2 " + id, page);
        }

        [Fact]
        public void VideosGetNextNumberAndOneIsShown()
        {
            string form = Get("/Quanlyvideo/ChangerVideo");
            foreach (var n in new[] { "1 ", "2 ", "3 " })
                Post("/Quanlyvideo/SaveVideo", form, "ID", "0", "URL_VIDEO", "v/" + n, "HEADING", "Video " + n + id);
            string page = Get("/Quanlyvideo/Index"), v1 = Id(Row(page, "Video 1 " + id), "vd_id"), v3 = Id(Row(page, "Video 3 " + id), "vd_id");
            // Saves number the videos one after another, so if video 1 got 7, video 3 must show 9.
            int stt = int.Parse(Site.Match(Row(page, "Video 1 " + id), "<td>(\\d+)</td>"));
            Assert.Contains("<td>" + (stt + 2) + "</td>", Row(page, "Video 3 " + id));
            page = Post("/Quanlyvideo/SaveVideo", form, "ID", v1, "URL_VIDEO", "v/x", "HEADING", "Sửa " + id);
            Assert.Contains("v/x", Row(page, "Sửa " + id));

            // Showing video 3 leaves exactly one row marked "Đang hiển thị".
            page = Post("/Quanlyvideo/UpstatusVideo?vd_id=" + v3, page);
            Assert.Contains("Đang hiển thị", Row(page, "Video 3 " + id));
            Assert.Single(Regex.Matches(page, "Đang hiển thị"));
            // Hiding the shown video hands "shown" to the first one of the list.
            page = Post("/Quanlyvideo/UpstatusVideo?vd_id=" + v3, page);
            // The first row of the list is matched directly because the shown video is no longer
            // video 3.
            Assert.Contains("Đang hiển thị", Regex.Match(page, "<tr>\\s*<td>.*?</tr>", RegexOptions.Singleline).Value);
            Assert.Single(Regex.Matches(page, "Đang hiển thị"));

            Get("/Quanlyvideo/DeleteVideo?vd_id=" + v3); // a link from another page deletes nothing
            page = Get("/Quanlyvideo/Index");
            Assert.Contains("Video 3 " + id, page);
            page = Post("/Quanlyvideo/DeleteVideo?vd_id=" + v3, page);
            Assert.Equal("ok", Msg(page));
            Assert.DoesNotContain("Video 3 " + id, page);
            // Deleting without a vd_id fails with "err".
            Assert.Equal("err", Msg(Post("/Quanlyvideo/DeleteVideo", page)));
        }

        [Fact]
        public void LinksKeepOrGetImagesAndSwitch()
        {
            string form = Get("/LinkLienket/ChagerLink");
            // A link saved without an image gets the default image path, while one with IMG_THUMS
            // gets an upload URL in an 8-digit folder with a numeric file name.
            Files("/LinkLienket/SaveLink", form, "ID", "0", "LINK_NAME", "Không ảnh " + id, "URL", "a/", "TYPE", "false");
            string page = Files("/LinkLienket/SaveLink", form, "ID", "0", "LINK_NAME", "Có ảnh " + id, "URL", "b/", "TYPE", "true", "IMG_THUMS", "file:b.png");
            Assert.Contains("/default/Gioithieu.png", Row(page, "Không ảnh " + id));
            string row = Row(page, "Có ảnh " + id);
            Assert.Matches("<td>True</td><td>http://uploadimg.example/images_post/img_link/\\d{8}/\\d+\\.png</td><td>Có</td>", row);

            string link = Id(row, "link_id");
            // One UpdateStatus post turns the row's "Có" into "Không".
            Assert.Contains("Không", Row(Post("/LinkLienket/UpdateStatus?link_id=" + link, page), "Có ảnh " + id));
            form = Get("/LinkLienket/ChagerLink?link_id=" + link);
            Assert.Contains("checked=\"checked\"", form);
            // The edit sends no image, so the row must keep the earlier image URL. TYPE becomes
            // False, and the row shows "Có" again after the save.
            page = Files("/LinkLienket/SaveLink", form, "ID", link, "LINK_NAME", "Sửa " + id, "URL", "c/", "TYPE", "false");
            Assert.Contains("<td>False</td><td>" + Site.Match(row, "<td>(http://uploadimg[^<]+)</td>") + "</td><td>Có</td>", Row(page, "Sửa " + id));
        }

        [Fact]
        public void TrialsOfAUnitAreAddedAndEdited()
        {
            string form = Get("/Lichxetxu/CreateLichXetxu");
            // The unit and the trial level are created from the trial form page and then found by
            // name.
            Post("/QuanLyDanhMuc/SaveDonvi", form, "ID", "0", "NAME", "Đơn vị " + id, "DISTRICT", "Huyện");
            Post("/QuanLyDanhMuc/SaveCapxetxu", form, "ID", "0", "NAME_LEVEL", "Sơ thẩm " + id);
            string dv = Id(Row(Get("/Lichxetxu/Index"), "Đơn vị " + id), "dv_id");
            form = Get("/Lichxetxu/CreateLichXetxu?dv_id=" + dv);
            string level = Opt(form, "Sơ thẩm " + id);
            // A DATE_TIME that cannot be read as a date makes the save fail, and the case never
            // appears.
            Assert.Equal("err", Msg(Post("/Lichxetxu/SaveLichxx", form, "ID", "0", "CASE_NAME", "Sai ngày " + id, "DEPENDENT_UNITS_ID", dv, "DATE_TIME", "ngày mai")));
            foreach (var n in new[] { "Vụ 1 ", "Vụ 2 " })
                Post("/Lichxetxu/SaveLichxx", form, "ID", "0", "CASE_NAME", n + id, "TRIAL_LEVEL_ID", level, "DEPENDENT_UNITS_ID", dv, "ADDRESS", "Phòng 1", "DATE_TIME", "2030-05-06T08:30");
            string page = Get("/Lichxetxu/Viewlxx?dv_id=" + dv);
            Assert.DoesNotContain("Sai ngày " + id, page);
            Assert.Contains("<td>Sơ thẩm " + id + "</td><td>Phòng 1</td>", Row(page, "Vụ 1 " + id));
            string lxx = Id(Row(page, "Vụ 2 " + id), "lxx_id");

            // Loading with both ids fills the date in the same form it was posted in.
            form = Get("/Lichxetxu/CreateLichXetxu?dv_id=" + dv + "&lxx_id=" + lxx);
            Assert.Contains("value=\"2030-05-06T08:30\"", form);
            page = Post("/Lichxetxu/SaveLichxx", form, "ID", lxx, "CASE_NAME", "Sửa " + id, "TRIAL_LEVEL_ID", level, "DEPENDENT_UNITS_ID", dv, "ADDRESS", "Phòng 2", "DATE_TIME", "2030-05-07T09:00");
            Assert.Equal("ok", Msg(page));
            Assert.Contains("<td>Phòng 2</td>", Row(page, "Sửa " + id));
            // The edit replaces case 2 in place instead of adding a row.
            Assert.DoesNotContain("Vụ 2 " + id, page);
        }
    }
}
