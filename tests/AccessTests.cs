/*
 * Each test drives its own fresh Site client over HTTP and checks the returned page text together
 * with LastUri, the address the client ended on after redirects. The tests cover sign-in gating,
 * the visitor counter and the grouped menu. The counter test empties a shared table and puts its
 * rows back in a finally block.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests
{
    public class AccessTests
    {
        [Fact]
        public void WithoutTokenEveryPageGoesToLogin()
        {
            // A new Site has not signed in, so asking for the home page ends on the login form,
            // which must show the username field and the captcha question marker.
            var site = new Site();
            string page = site.Get("/Home/Index");
            Assert.Equal("/Account/Login", site.LastUri.AbsolutePath);
            Assert.Contains("name=\"username\"", page);
            Assert.Contains("= ?", page);
        }

        [Fact]
        public void SignInNeedsPasswordAndCaptcha()
        {
            var site = new Site();
            // Pages are decoded first so the Vietnamese messages compare as plain text even if the
            // server writes letters as HTML entities.
            Assert.Contains("Tài khoản hoặc mật khẩu không chính xác", WebUtility.HtmlDecode(site.Login(password: "wrong")));
            Assert.Contains("Nhập lại mã CaptCha", WebUtility.HtmlDecode(site.Login(rightCaptcha: false)));
            // Neither failed attempt signs the client in, so a protected page still lands on
            // login; only the default Login call ends at the root path.
            site.Get("/Post/Index");
            Assert.Equal("/Account/Login", site.LastUri.AbsolutePath);
            site.Login();
            Assert.Equal("/", site.LastUri.AbsolutePath);
        }

        [Fact]
        public void CountersShowWithoutVisitorStatistics()
        {
            // Copies the visitor rows into a side table and then deletes them, so the counter must
            // render as 0; the finally block restores the rows and drops the copy even when the
            // assertion fails.
            Site.Sql("CREATE TABLE saved_visitors AS SELECT * FROM \"STATISTICS_VISITOR\"; DELETE FROM \"STATISTICS_VISITOR\";");
            try
            {
                Assert.Contains("<b id=\"soluottruycap\">0</b>", new Site().Login());
            }
            finally
            {
                Site.Sql("INSERT INTO \"STATISTICS_VISITOR\" SELECT * FROM saved_visitors; DROP TABLE saved_visitors;");
            }
        }

        [Fact]
        public void MenuGroupsTheRightsUnderTheirParents()
        {
            var site = new Site();
            string nav = Site.Match(site.Login(), "(?s)<nav>(.*)</nav>");
            // The menu is expected to have 10 group headings linking to "#" and 21 real page
            // links. The pattern then checks that a heading is directly followed by a nested list
            // whose first link is /Post/Index.
            Assert.Equal(10, Regex.Matches(nav, "<a href=\"#\">").Count);
            Assert.Equal(21, Regex.Matches(nav, "<a href=\"/").Count);
            Assert.Matches("(?s)<a href=\"#\">[^<]*</a>\\s*<ul>\\s*<li><a href=\"/Post/Index\">", nav);
        }
    }
}
