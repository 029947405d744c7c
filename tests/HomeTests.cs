/*
 * Drives the signed-in home area of the running site over HTTP through Site: signing out, the
 * dashboard's counts and lists, editing one's own profile and changing one's own password. Each
 * test builds its own data with the helpers imported statically from PostTests and UserTests, and
 * gives names a random Id so they cannot clash in the shared database. Counts are read before and
 * after a change and compared by their difference, because rows left by earlier tests stay in the
 * database.
 */
using System.Net;
using Xunit;
using static Site.Tests.PostTests;
using static Site.Tests.UserTests;

namespace Site.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// Decodes the page, finds the element with the given id, then takes the number in the cell
        /// right after the first later cell naming Unit, with or without a closing link tag. For
        /// example, "&lt;td&gt;Tòa án nhân dân tỉnh&lt;/td&gt;&lt;td&gt;12&lt;" inside that table
        /// gives 12.
        /// </summary>
        static int Count(string page, string table) => int.Parse(Site.Match(WebUtility.HtmlDecode(page), "(?s)id=\"" + table + "\">.*?" + Unit + "(?:</a>)?</td><td>(\\d+)<"));

        [Fact]
        public void SignOutLandsOnLoginAndEndsTheSession()
        {
            var s = Admin();
            var site = new System.Uri("http://127.0.0.1:8080/");
            // The token is copied before signing out so that it can be put back later, which shows
            // the server refuses it and not just that the cookie is gone.
            string token = s.Cookies.GetCookies(site)["access_token"].Value;
            Assert.Contains("href=\"/Account/Logout\"", s.Get("/Home/Index"));
            s.Get("/Account/Logout");
            // LastUri is the address of the last response after redirects, so this checks where
            // sign-out lands.
            Assert.Equal("/Account/Login", s.LastUri.AbsolutePath);
            s.Get("/Post/Index");
            Assert.Equal("/Account/Login", s.LastUri.AbsolutePath);
            // The ended session's token opens nothing either.
            s.Cookies.Add(site, new Cookie("access_token", token));
            s.Get("/Post/Index");
            Assert.Equal("/Account/Login", s.LastUri.AbsolutePath);
        }

        [Fact]
        public void DashboardStatisticsAndPostsPerUnit()
        {
            var s = Admin();
            string home = s.Get("/Home/Index");
            // Baselines taken before the post exists; the assertions below expect each to grow by
            // exactly one.
            int perUnit = Count(home, "baivietdonvi"), contact = Count(s.Get("/Home/Contact"), "donvi");
            Assert.Contains("/Lichxetxu/Viewlxx?dv_id=1\"", home);
            string heading = "Tin " + Id();
            NewPost(s, NewCategory(s), heading);
            home = s.Get("/Home/Index");
            // NewPost's default author "1" is the seeded admin's profile, so the row is expected
            // to show Unit and the admin's display name after the heading and a date cell.
            Assert.Matches(heading + "</td><td>[^<]+</td><td>" + Unit + "</td><td>Quản trị hệ thống</td>", WebUtility.HtmlDecode(home));
            Assert.Equal(perUnit + 1, Count(home, "baivietdonvi"));
            Assert.Equal(contact + 1, Count(s.Get("/Home/Contact"), "donvi"));
            Assert.Matches("<tr><td>1</td>(<td></td>){5}<td>\\d+</td></tr>", s.Get("/Home/About"));

            string q = "Hoi " + Id();
            // The antiforgery token is read from the ChangerPass page, because Post needs a page
            // with a token, and ID "0" asks for a new record.
            s.Post("/Cauhoiphapluat/SaveAnswer", s.Get("/Home/ChangerPass"), "ID", "0", "NAME", q, "QUESTION", "Cau " + q, "RESPOND", "x");
            string list = s.Get("/Cauhoiphapluat/Index");
            // The question's id is taken from the first anw_id link after its name in the list,
            // and that id is used for the status change posted before the dashboard check.
            s.Post("/Cauhoiphapluat/UpstatusAnw?anw_id=" + Site.Match(list, "(?s)" + q + "<.*?anw_id=(\\d+)"), list);
            Assert.Matches("<td>" + q + "</td><td>\\d\\d/\\d\\d/\\d{4}</td><td>Cau " + q + "</td>", s.Get("/Home/Index"));
        }

        [Fact]
        public void EditOwnProfileFromDashboard()
        {
            var acc = NewAccount(Admin());
            var s = new Site();
            // The page returned after sign-in is expected to link to the account's own profile.
            Assert.Contains("/Home/Profiles?up_id=" + acc.pid + "\"", s.Login(acc.user, "123456"));
            string form = s.Get("/Home/Profiles?up_id=" + acc.pid);
            Assert.Contains("value=\"" + acc.name + "\"", form);
            Assert.Contains("selected=\"selected\">" + Unit, WebUtility.HtmlDecode(form));
            string name = acc.name + " moi";
            // ADDRESS carries a unit id, as in NewProfile, so "1" keeps the profile on Unit.
            Assert.Contains("<p id=\"msg\">ok</p>", s.Post("/Home/SaveUserprofile", form, "ID", acc.pid, "NAME", name, "ADDRESS", "1", "EMAIL", "nv@toaan.vn", "PHONE_NUMBER", "0912", "BIRTHDAY", "1990-05-17"));
            form = s.Get("/Home/Profiles?up_id=" + acc.pid);
            Assert.Contains("value=\"" + name + "\"", form);
            Assert.Contains("value=\"1990-05-17\"", form);
            Assert.Contains("value=\"nv@toaan.vn\"", form);

            // A short name with an unknown unit id 999999 is refused, and the next check shows the
            // refused save left the stored name unchanged.
            Assert.Contains("<p id=\"msg\">err</p>", s.Post("/Home/SaveUserprofile", form, "ID", acc.pid, "NAME", "x", "ADDRESS", "999999", "EMAIL", "", "PHONE_NUMBER", "", "BIRTHDAY", ""));
            Assert.Contains("value=\"" + name + "\"", s.Get("/Home/Profiles?up_id=" + acc.pid));
        }

        [Fact]
        public void ChangeOwnPassword()
        {
            string user = NewAccount(Admin()).user;
            var s = new Site();
            s.Login(user, "123456");
            string form = s.Get("/Home/ChangerPass");
            // The first two posts fail on purpose: a wrong old password, and then a new password
            // that differs from its repeat.
            Assert.Contains("<p id=\"msg\">errpassnot</p>", s.Post("/Home/SavePass", form, "PASS_OLD", "sai", "PASS_NEW", "moi1", "REPASS_NEW", "moi1"));
            Assert.Contains("<p id=\"msg\">errpassdup</p>", s.Post("/Home/SavePass", form, "PASS_OLD", "123456", "PASS_NEW", "moi1", "REPASS_NEW", "moi2"));
            // Signing in again with the old password shows the failed attempts changed nothing,
            // and it gives a fresh form to post from.
            s.Login(user, "123456");
            Assert.NotEqual("/Account/Login", s.LastUri.AbsolutePath);
            form = s.Get("/Home/ChangerPass");
            Assert.Contains("<p id=\"msg\">ok</p>", s.Post("/Home/SavePass", form, "PASS_OLD", "123456", "PASS_NEW", "moi1", "REPASS_NEW", "moi1"));
            // A new Site has its own cookie jar, so these sign-ins start with no session.
            var next = new Site();
            next.Login(user, "123456");
            Assert.Equal("/Account/Login", next.LastUri.AbsolutePath);
            next.Login(user, "moi1");
            Assert.NotEqual("/Account/Login", next.LastUri.AbsolutePath);
        }
    }
}
