/*
 * Exercises posts end to end: writing one with files, editing it, approval, closing and reopening,
 * what a non-admin role may do, and tagging related posts. It also holds helpers that HomeTests
 * and UserTests import: Id, Admin, NewCategory, NewPost and NewAccount. The helpers create records
 * through the site's forms and then scrape the new id from a list page with a regular expression,
 * so they depend on that markup, and Site.Match throws when a pattern finds nothing.
 */
using System;
using System.Net;
using Xunit;

namespace Site.Tests
{
    public class PostTests
    {
        /// <summary>
        /// The first 8 hex digits of a GUID written without hyphens, such as "3f2a9c1b", added to
        /// names so that repeated runs against the same database do not collide.
        /// </summary>
        internal static string Id() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Signs in with the default admin credentials of Site.Login.
        /// </summary>
        internal static Site Admin() { var s = new Site(); s.Login(); return s; }

        /// <summary>A shown category (CAT_LVL1 6 is news); returns its id.</summary>
        internal static string NewCategory(Site s, int lvl = 6)
        {
            string name = "Muc " + Id();
            // ID "0" creates a new category. The token comes from the ChangerPass page, which is
            // only used here as a page that carries a token.
            s.Post("/QuanLyDanhMuc/SaveCategory", s.Get("/Home/ChangerPass"), "ID", "0", "CAT_NUMBER", "9", "CAT_NAME", name, "CAT_LVL1", lvl.ToString(), "STATUS_ID", "true", "DISPLAY_HOME", "false");
            // The id is read from the category option whose text is the new name on the post form,
            // so a category that the form does not offer makes Match throw.
            return Site.Match(s.Get("/Post/ChangePost"), "value=\"(\\d+)\"[^>]*>" + name + "<");
        }

        /// <summary>Writes a post through the form, by the seeded admin's profile unless another is given; returns its id.</summary>
        internal static string NewPost(Site s, string cat, string heading, string author = "1")
        {
            // IMG_THUMS and uploadFile start with "file:", so PostFiles sends them as files named
            // a.jpg and a.txt, each holding its own name.
            s.PostFiles("/Post/SavePost", s.Get("/Post/ChangePost"), "ID", "0", "HEADING_LVL1", heading, "CATEGORY_ID", cat, "IMG_THUMS", "file:a.jpg",
                "CLOSE_DATE", "dd/mm/yyyy", "DESCRIPTION", "Mo ta", "STATUS_ID", "7", "CONTENT", "Noi dung", "URL", "", "ID_AUTHOR", author, "uploadFile", "file:a.txt");
            // The id comes from the first post_id link after the heading's cell in the post list.
            return Site.Match(s.Get("/Post/Index"), "(?s)" + heading + "</td>.*?post_id=(\\d+)");
        }

        /// <summary>A new staff profile and its account (default password 123456); returns user name, profile id and name.</summary>
        internal static (string user, string pid, string name) NewAccount(Site s)
        {
            // The profile is made first because NewUser links the account to it through its
            // profile id.
            var profile = UserTests.NewProfile(s);
            return (UserTests.NewUser(s, profile.pid).user, profile.pid, profile.name);
        }

        /// <summary>
        /// Decodes the page and returns the row that starts with the heading's cell, up to the
        /// first closing tr after it.
        /// </summary>
        static string Row(string page, string heading) => Site.Match(WebUtility.HtmlDecode(page), "(?s)(<tr><td>" + heading + "</td>.*?)</tr>");

        [Fact]
        public void WritePostWithFilesThenEditIt()
        {
            var s = Admin();
            string cat = NewCategory(s), heading = "Tin " + Id();
            string id = NewPost(s, cat, heading);
            Assert.Equal("/Post/Index", s.LastUri.AbsolutePath);
            string row = Row(s.Get("/Post/Index"), heading);
            Assert.Contains("Chờ phê duyệt", row);
            // The link is built from the heading in lower case with spaces turned into hyphens,
            // then "-" and the id. For example, "Tin 3f2a9c1b" with id 42 gives
            // "/Danh-muc-tin-tuc/tin-3f2a9c1b-42.html", the path used for the default category
            // level 6.
            Assert.Contains("/Danh-muc-tin-tuc/" + heading.ToLower().Replace(' ', '-') + "-" + id + ".html", row);
            string form = s.Get("/Post/ChangePost?post_id=" + id);
            // The thumbnail's path on the site is taken from the upload host's URL in the form,
            // and fetching that path returns "a.jpg", the body PostFiles gave the file.
            string thumb = Site.Match(form, "http://uploadimg.example(/images_post/[^ <]+)");
            Assert.Equal("a.jpg", s.Get(thumb));

            string edited = heading + " sua";
            // The edit sends no IMG_THUMS and keeps the stored URL, and a later check shows the
            // thumbnail survives with the same path.
            s.PostFiles("/Post/SavePost", form, "ID", id, "HEADING_LVL1", edited, "CATEGORY_ID", cat, "CLOSE_DATE", "2031-12-31", "DESCRIPTION", "d",
                "STATUS_ID", "5", "CONTENT", "<p>moi</p><p>&nbsp;</p>", "URL", Site.Match(form, "name=\"URL\" value=\"([^\"]*)\""), "ID_AUTHOR", "1", "uploadFile", "file:b.txt");
            row = Row(s.Get("/Post/Index"), edited);
            Assert.Contains("Đã đăng", row);
            Assert.Contains("-" + id + ".html", row);
            form = s.Get("/Post/ChangePost?post_id=" + id);
            Assert.Contains("value=\"2031-12-31\"", form);
            Assert.Contains("http://uploadimg.example" + thumb, form);
            // The empty paragraph holding only &nbsp; is expected to be gone from the shown
            // content.
            Assert.Contains("<div><p>moi</p></div>", s.Get("/Post/ViewPost?post_id=" + id));

            string bad = "Tin " + Id();
            // ID "0" tries a new post with a malformed close date and an empty description; the
            // list comes back with err and without the heading.
            string list = s.PostFiles("/Post/SavePost", form, "ID", "0", "HEADING_LVL1", bad, "CATEGORY_ID", cat, "CLOSE_DATE", "31/12/2031x", "DESCRIPTION", "",
                "STATUS_ID", "7", "CONTENT", "x", "URL", "", "ID_AUTHOR", "1", "uploadFile", "file:c.txt");
            Assert.Contains("<p id=\"msg\">err</p>", list);
            Assert.DoesNotContain(bad, list);
        }

        [Fact]
        public void ApproveWaitingPostThenCloseAndReopen()
        {
            var s = Admin();
            // Category level 2 gives a different link path in the list than the default level 6.
            string heading = "Tin " + Id(), id = NewPost(s, NewCategory(s, 2), heading);
            Assert.Contains("/Danh-muc-thu-tuc-hanh-chinh/", Row(s.Get("/Post/Index"), heading));
            Assert.Contains(heading, s.Get("/Post/CheckPost"));
            string view = s.Get("/Post/ViewPost?post_id=" + id);
            Assert.Contains("<div>Noi dung</div>", view);
            // Approving posts to Upstatus with the token from the view page, and the request ends
            // on CheckPost, whose list no longer holds the post.
            Assert.Contains("<p id=\"msg\">ok</p>", s.Post("/Post/Upstatus", view, "ID", id, "STATUS_ID", "5"));
            Assert.Equal("/Post/CheckPost", s.LastUri.AbsolutePath);
            Assert.DoesNotContain(heading, s.Get("/Post/CheckPost"));
            Assert.Contains("Đã đăng", Row(s.Get("/Post/Index"), heading));

            s.Get("/Post/ClosePost?post_id=" + id); // a link from another page closes nothing
            string list = s.Get("/Post/Index");
            Assert.Contains("Đã đăng", Row(list, heading));
            // Each POST to ClosePost flips the status, so the same request twice closes the post
            // and then publishes it again.
            Assert.Contains("Đã đóng", Row(s.Post("/Post/ClosePost?post_id=" + id, list), heading));
            Assert.Contains("Đã đăng", Row(s.Post("/Post/ClosePost?post_id=" + id, list), heading));
        }

        [Fact]
        public void OtherRoleSeesOnlyOwnPostsAndCannotSetStatus()
        {
            var admin = Admin();
            string cat = NewCategory(admin), heading = "Tin " + Id(), id = NewPost(admin, cat, heading);
            UserTests.NewProfile(admin); // a profile without an account, so the new account's profile id differs from its account id
            var account = NewAccount(admin);
            var s = new Site();
            s.Login(account.user, "123456");
            // Neither list shows this account the admin's post.
            Assert.DoesNotContain(heading, s.Get("/Post/Index"));
            Assert.DoesNotContain(heading, s.Get("/Post/CheckPost"));
            Assert.Contains("<p id=\"msg\">notrole</p>", s.Post("/Post/Upstatus", s.Get("/Post/ViewPost?post_id=" + id), "ID", id, "STATUS_ID", "5"));
            // Editing someone else's post is refused as well, and the admin's list still shows the
            // post as waiting, so neither attempt changed it.
            Assert.Contains("<p id=\"msg\">notrole</p>", s.PostFiles("/Post/SavePost", s.Get("/Post/ChangePost?post_id=" + id), "ID", id, "HEADING_LVL1", "Sua " + heading, "CATEGORY_ID", cat,
                "CLOSE_DATE", "dd/mm/yyyy", "DESCRIPTION", "d", "STATUS_ID", "0", "CONTENT", "x", "URL", "", "ID_AUTHOR", account.pid, "uploadFile", "file:x.txt"));
            Assert.Contains("Chờ phê duyệt", Row(admin.Get("/Post/Index"), heading));

            // Passing the account's profile id as author makes the post the account's own, which
            // it may see on CheckPost and close.
            string own = "Tin " + Id(), ownId = NewPost(s, cat, own, account.pid);
            Assert.Contains(own, s.Get("/Post/CheckPost"));
            Assert.Contains("<td>" + account.name + "</td>", Row(admin.Get("/Post/Index"), own));
            Assert.Contains("<p id=\"msg\">ok</p>", s.Post("/Post/ClosePost?post_id=" + ownId, s.Get("/Post/Index")));
            Assert.Contains("Đã đóng", Row(s.Get("/Post/Index"), own));
        }

        [Fact]
        public void TagRelatedNewsPosts()
        {
            var s = Admin();
            string cat = NewCategory(s), a = "Tin " + Id(), b = "Tin " + Id();
            string idA = NewPost(s, cat, a), idB = NewPost(s, cat, b);
            // The count cell in the MngTag row starts at 0 and is expected to be 1 after tagging
            // b.
            Assert.Contains("<td>0</td>", Row(s.Get("/Post/MngTag"), a));
            string form = s.Get("/Post/PostTag?post_id=" + idA);
            Assert.Contains(b, form);
            // b appears in a's tag form, so it can be sent as tag_post_id.
            Assert.Contains("<p id=\"msg\">ok</p>", s.Post("/Post/UpTagPost", form, "post_id", idA, "tag_post_id", idB));
            Assert.Contains("<td>1</td>", Row(s.Get("/Post/MngTag"), a));
            Assert.Matches("value=\"" + idB + "\" checked", s.Get("/Post/PostTag?post_id=" + idA));
        }
    }
}
