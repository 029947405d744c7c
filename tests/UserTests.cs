/*
 * Covers staff profiles, accounts with sign-in and locking, and the rights that decide a user's
 * menu. NewProfile and NewUser create records through the admin forms and scrape the new id from
 * the list that each save returns. They are also used by PostTests and HomeTests. Accounts made
 * here sign in with "123456", and SignIn reports where a fresh session lands.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static Site.Tests.CatalogTests;
using static Site.Tests.PostTests;

namespace Site.Tests
{
    public class UserTests
    {
        /// <summary>
        /// The name the lists show for unit id 1, the unit that NewProfile uses unless given
        /// another.
        /// </summary>
        internal const string Unit = "Tòa án nhân dân tỉnh";

        internal static (string pid, string name) NewProfile(Site s, string unit = "1")
        {
            string name = "NV " + Id();
            // ADDRESS holds the unit id, so the profile's unit is chosen by this field.
            string list = s.Post("/Quanlyuser/SaveUserprofile", s.Get("/Quanlyuser/ChangeUserprofile"), "ID", "0", "NAME", name, "ADDRESS", unit, "EMAIL", "nv@x.vn", "PHONE_NUMBER", "0901", "BIRTHDAY", "1990-05-17");
            return (RowId(list, name), name);
        }

        internal static (string id, string user, string list) NewUser(Site s, string pid)
        {
            string user = "u" + Id();
            // No password is posted, and the tests then sign in with "123456". PARENT_ID ties the
            // account to a profile, and ROLE "2" lists as a staff role.
            string list = s.Post("/Quanlyuser/SaveUser", s.Get("/Quanlyuser/ChangeUser"), "ID", "0", "USERNAME", user, "EMAIL", "", "ROLE", "2", "PARENT_ID", pid, "DEPENDENT_UNITS_ID", "1");
            return (RowId(list, user), user, D(list));
        }

        static string D(string page) => WebUtility.HtmlDecode(page);

        /// <summary>
        /// Returns the path a fresh session ends on after signing in: "/" when the account is let
        /// in, and "/Account/Login" when it is refused.
        /// </summary>
        static string SignIn(string user) { var u = new Site(); u.Login(user, "123456"); return u.LastUri.AbsolutePath; }

        [Fact]
        public void StaffProfilesAddEdit()
        {
            var s = Admin();
            string unit = "Don vi " + Id();
            // A new unit is made first so that the profile's unit cell can be matched by a name
            // that no other row has.
            string unitId = RowId(s.Post("/QuanLyDanhMuc/SaveDonvi", s.Get("/QuanLyDanhMuc/Changedonvi"), "ID", "0", "NAME", unit, "DISTRICT", ""), unit);
            var p = NewProfile(s, unitId);
            var q = NewProfile(s);
            string list = D(s.Get("/Quanlyuser/Index"));
            // The list shows the birthday as dd/MM/yyyy, for example 17/05/1990, while the form
            // below holds it as yyyy-MM-dd.
            Assert.Contains("<td>" + p.pid + "</td><td>" + p.name + "</td><td>" + unit + "</td><td>nv@x.vn</td><td>0901</td><td>17/05/1990</td>", list);
            Assert.Contains("<td>" + q.name + "</td><td>" + Unit + "</td>", list);

            string form = D(s.Get("/Quanlyuser/ChangeUserprofile?usp_id=" + p.pid));
            Assert.Contains("value=\"" + unitId + "\" selected=\"selected\">", form);
            Assert.Contains("value=\"1990-05-17\"", form);
            // Sending empty email, phone and birthday clears them, and the saved row shows three
            // empty cells.
            list = D(s.Post("/Quanlyuser/SaveUserprofile", form, "ID", p.pid, "NAME", p.name + " sua", "ADDRESS", "1", "EMAIL", "", "PHONE_NUMBER", "", "BIRTHDAY", ""));
            Assert.Contains(Ok, list);
            Assert.Contains("<td>" + p.pid + "</td><td>" + p.name + " sua</td><td>" + Unit + "</td><td></td><td></td><td></td>", list);

            string bad = "NV " + Id();
            // A birthday of "abc" is refused, and the next check shows the new profile was not
            // saved.
            Assert.Contains(Err, s.Post("/Quanlyuser/SaveUserprofile", form, "ID", "0", "NAME", bad, "ADDRESS", "1", "BIRTHDAY", "abc"));
            Assert.DoesNotContain(bad, s.Get("/Quanlyuser/Index"));
        }

        [Fact]
        public void AccountsAddSignInLockEdit()
        {
            var s = Admin();
            var p = NewProfile(s);
            var a = NewUser(s, p.pid);
            Assert.Contains("<p id=\"msg\">userok</p>", a.list);
            Assert.Contains("<td>" + a.user + "</td><td>" + p.name + "</td><td></td><td>Nhân viên</td><td>1</td><td>Hoạt động</td>", a.list);
            // The profile list shows the account id in the row that links to the profile.
            Assert.Contains("<td>" + a.id + "</td><td><a href=\"/Quanlyuser/ChangeUserprofile?usp_id=" + p.pid + "\"", s.Get("/Quanlyuser/Index"));
            Assert.Equal("/", SignIn(a.user));

            s.Get("/Quanlyuser/LockUser?us_id=" + a.id); // a link from another page locks nothing
            string accounts = s.Get("/Quanlyuser/RegisterUser");
            Assert.Contains("<td>Hoạt động</td>", Row(D(accounts), a.user));
            // Each POST to LockUser flips the account between active and locked, and a locked
            // account is sent back to sign-in.
            Assert.Contains("<td>Đã khóa</td>", Row(D(s.Post("/Quanlyuser/LockUser?us_id=" + a.id, accounts)), a.user));
            Assert.Equal("/Account/Login", SignIn(a.user));
            Assert.Contains("<td>Hoạt động</td>", Row(D(s.Post("/Quanlyuser/LockUser?us_id=" + a.id, accounts)), a.user));
            Assert.Equal("/", SignIn(a.user));

            string form = s.Get("/Quanlyuser/ChangeUser?us_id=" + a.id);
            Assert.Contains("value=\"" + a.user + "\"", form);
            Assert.Contains("value=\"" + p.pid + "\" selected=\"selected\">", form);
            // Renaming the account and changing its role to "1" keeps its password, so the new
            // name still signs in.
            string list = D(s.Post("/Quanlyuser/SaveUser", form, "ID", a.id, "USERNAME", a.user + "x", "EMAIL", "a@b.vn", "ROLE", "1", "PARENT_ID", p.pid, "DEPENDENT_UNITS_ID", "1"));
            Assert.Contains("<td>" + a.user + "x</td><td>" + p.name + "</td><td>a@b.vn</td><td>Quản trị</td>", list);
            Assert.Equal("/", SignIn(a.user + "x"));

            string bad = "u" + Id();
            // PARENT_ID "0" names no profile, so the account is refused and is not listed.
            Assert.Contains(Err, s.Post("/Quanlyuser/SaveUser", form, "ID", "0", "USERNAME", bad, "ROLE", "2", "PARENT_ID", "0", "DEPENDENT_UNITS_ID", "1"));
            Assert.DoesNotContain(bad, s.Get("/Quanlyuser/RegisterUser"));
        }

        [Fact]
        public void RightsDecideTheMenu()
        {
            var s = Admin();
            var a = NewUser(s, NewProfile(s).pid);
            Assert.Contains("/Quanlyuser/UserRoles?us_id=" + a.id + "\"", s.Get("/Quanlyuser/Roles"));
            string form = D(s.Get("/Quanlyuser/UserRoles?us_id=" + a.id));
            Assert.DoesNotContain("checked", form);
            string[] names = { "Quản lý danh mục", "Chuyên mục", "Đơn vị" };
            // Menu ids are looked up by their label text on the form rather than fixed in the
            // test.
            var ids = names.Select(n => Site.Match(form, "value=\"(\\d+)\" /> " + n + "<")).ToArray();
            // The repeated menu_id fields send one value for each ticked entry.
            Assert.Contains(Ok, s.Post("/Quanlyuser/SaveUserRoles", form, "user_id", a.id, "menu_id", ids[0], "menu_id", ids[1], "menu_id", ids[2]));

            form = s.Get("/Quanlyuser/UserRoles?us_id=" + a.id);
            Assert.Equal(3, Regex.Matches(form, "checked=").Count);
            Assert.All(ids, id => Assert.Contains("value=\"" + id + "\" checked=\"checked\"", form));

            var u = new Site();
            u.Login(a.user, "123456");
            string menu = Site.Match(D(u.Get("/QuanLyDanhMuc/Donvi")), "(?s)<ul id=\"menu\">(.*?)</nav>");
            // The user's menu must list exactly the three granted entries, in this order.
            Assert.Equal(names, Regex.Matches(menu, ">([^<]+)</a>").Cast<Match>().Select(m => m.Groups[1].Value));

            // Unticking every entry takes every right away.
            Assert.Contains(Ok, s.Post("/Quanlyuser/SaveUserRoles", form, "user_id", a.id));
            // No entry is ticked after the save that sent no menu_id.
            Assert.DoesNotContain("checked", s.Get("/Quanlyuser/UserRoles?us_id=" + a.id));
        }
    }
}
