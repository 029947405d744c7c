/*
 * Admin MVC controller for creating, editing, reviewing, closing and tagging posts, backed by the
 * shared `db` context and the `_user`/`_userprofile` fields inherited from BaseControllers.
 * Callers with role 1 see and act on every post; other callers are limited to posts whose
 * ID_AUTHOR matches their profile ID. The listing actions feed the editor, review and tag screens.
 * Each write action runs inside an explicit database transaction, stores an "ok", "err" or
 * "notrole" flag in TempData["msg"] for the next page, and ends with a redirect to a listing page.
 */
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;
using CaptchaMvc.HtmlHelpers;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace admin.elravel.gov.vn.Controllers
{
    public class PostController : BaseControllers
    {
        // GET: Post
        public ActionResult Index()
        {
            // Role 1 gets every post; anyone else gets only the posts they authored. Both lists
            // are sorted newest first. The author and status names are subqueries inside the
            // projection, so LINQ to Entities builds each list in a single SQL query rather than
            // one lookup per row.
            List<PostDetail> pd = new List<PostDetail>();
            if (_user.ROLE == 1)
            {
                pd = db.POSTS.OrderByDescending(p => p.POST_DATE).Select(p => new PostDetail
                {
                    ID = (int)p.ID,
                    HEADING_LVL1 = p.HEADING_LVL1,
                    POST_DATE = (DateTime)p.POST_DATE,
                    AUTHOR = db.USER_PROFILE.Where(u => u.ID == p.ID_AUTHOR).FirstOrDefault().NAME,
                    STATUS_ID = (int)p.STATUS_ID,
                    STATUS = db.STATUS.Where(s => s.ID == p.STATUS_ID).FirstOrDefault().NAME,
                    URL = p.URL
                }).ToList();
            }
            else
            {
                pd = db.POSTS.Where(p => p.ID_AUTHOR == _userprofile.ID).OrderByDescending(p => p.POST_DATE).Select(p => new PostDetail
                {
                    ID = (int)p.ID,
                    HEADING_LVL1 = p.HEADING_LVL1,
                    POST_DATE = (DateTime)p.POST_DATE,
                    AUTHOR = db.USER_PROFILE.Where(u => u.ID == p.ID_AUTHOR).FirstOrDefault().NAME,
                    STATUS_ID = (int)p.STATUS_ID,
                    STATUS = db.STATUS.Where(s => s.ID == p.STATUS_ID).FirstOrDefault().NAME,
                    URL = p.URL
                }).ToList();
            }
            return View(pd);
        }
        /// <summary>
        /// Prepares the shared create/edit form. A null post_id gives an empty POST, whose ID of 0
        /// later sends SavePost down its insert branch. A missing ID gives a null model.
        /// </summary>
        public ActionResult ChangePost(int? post_id)
        {
            // The category dropdown holds only rows with STATUS_ID 1 and a non-zero CAT_LVL1,
            // ordered by STT.
            ViewBag.Cat = db.CATEGORIES.Where(p => p.STATUS_ID == 1 && p.CAT_LVL1 != 0).OrderBy(p => p.STT).ToList();
            ViewBag.Author = db.USER_PROFILE.OrderBy(a => a.ID).ToList();
            if (post_id != null)
            {
                POST post = db.POSTS.Where(p => p.ID == post_id).FirstOrDefault();
                return View(post);
            }
            else
            {
                return View(new POST());
            }
        }

        /// <summary>
        /// ValidateInput(false) lets the rich-text HTML in CONTENT through request validation. Bind
        /// limits which form fields reach ModelPost. An ID of 0 means insert; any other value
        /// updates that post.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult SavePost([Bind(Include = "ID, HEADING_LVL1, CATEGORY_ID, IMG_THUMS, CLOSE_DATE, DESCRIPTION, STATUS_ID,CONTENT, URL , ID_AUTHOR")] ModelPost mPost, List<HttpPostedFileBase> uploadFile)
        {
            var post = new POST();
            try
            {
                if (ModelState.IsValid)
                {
                    // Every SaveChanges below runs inside this transaction. If an exception or an
                    // early return leaves it uncommitted, disposing it at the end of the using
                    // block rolls back everything saved so far.
                    using (var transaction = this.db.Database.BeginTransaction())
                    {
                        try
                        {
                            if (mPost.ID == 0)
                            {
                                // The post number is "P" followed by a 14-digit timestamp down to
                                // the second. It also names the thumbnail folder and, on edits,
                                // the attachment folder.
                                post.POST_NUMBER = "P" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                post.CATEGORY_ID = mPost.CATEGORY_ID;
                                post.HEADING_LVL1 = mPost.HEADING_LVL1;
                                post.DESCRIPTION = mPost.DESCRIPTION;
                                // When UploadFile returns null, the post falls back to the default
                                // logo URL and SERVER_FILE stays unset.
                                var filePath = UploadFile("IMG_THUMS", "/images_post/" + post.POST_NUMBER + "/");
                                if (filePath != null)
                                {
                                    post.IMG_THUMS = domain_upload_file + filePath;
                                    post.SERVER_FILE = Server.MapPath("~" + filePath);
                                }
                                else
                                {
                                    post.IMG_THUMS = domain_upload_file + "/default/logo.jpg";
                                }
                                post.ID_AUTHOR = mPost.ID_AUTHOR;
                                post.POST_DATE = DateTime.Now;
                                post.POST_UPDATE = DateTime.Now;
                                post.ID_APPROVER = 1;
                                post.APPROVER_DATE = DateTime.Now;
                                // New posts always start in status 7, whatever STATUS_ID was
                                // posted. CheckPost lists that status and Upstatus moves posts out
                                // of it.
                                post.STATUS_ID = 7; //chờ phê duyệt
                                post.TOTAL_VIEW = 0;
                                post.TOTAL_COMMENT = 0;


                                // Strips every empty "<p>&nbsp;</p>" paragraph that the editor
                                // leaves in the HTML.
                                post.CONTENT = mPost.CONTENT.Replace("<p>&nbsp;</p>", "");
                                post.REASON_APPROVE = "";
                                post.REASON_EDIT = "";
                                // The literal "dd/mm/yyyy" is the empty date-input value and is
                                // treated like null. Any other text goes to DateTime.Parse under
                                // the current culture, and a parse failure lands in the catch that
                                // sets "err".
                                if (mPost.CLOSE_DATE != "dd/mm/yyyy" && mPost.CLOSE_DATE != null)
                                {
                                    post.CLOSE_DATE = DateTime.Parse(mPost.CLOSE_DATE);
                                }

                                // The format "yyyymd" gives the year followed by the month and day
                                // without zero padding. For example, month 3 day 5 appends "35" to
                                // the year, so the number's length varies.
                                post.PIN = int.Parse(DateTime.Now.ToString("yyyymd"));
                                // The post's dependent unit is copied from the author's USERS row,
                                // found through the author profile's USER_ID.
                                post.DEPENDENT_UNITS_ID = db.USERS.Find(db.USER_PROFILE.Where(up => up.ID == mPost.ID_AUTHOR).FirstOrDefault().USER_ID).DEPENDENT_UNITS_ID;
                                this.db.POSTS.Add(post);
                                // This save is needed before the URL can be built, because the URL
                                // embeds the database-generated ID.
                                this.db.SaveChanges();

                                int id_post_new = (int)post.ID;

                                POST pnew = db.POSTS.Find(id_post_new);
                                string url = convert_utf8_to_ascii(mPost.HEADING_LVL1);
                                // For example, if convert_utf8_to_ascii returns "abc" and the new
                                // ID is 42, the result is "abc-42.html".
                                url = url + "-" + id_post_new + ".html";

                                int? cat_lvl = db.CATEGORIES.Find(mPost.CATEGORY_ID).CAT_LVL1;
                                // Categories with CAT_LVL1 6, plus category 22, get the news
                                // prefix; every other category gets the administrative-procedure
                                // prefix.
                                if (cat_lvl == 6 || mPost.CATEGORY_ID == 22)//tin tức
                                {
                                    pnew.URL = "/Danh-muc-tin-tuc/" + url;
                                }
                                else //thủ tục hành chính
                                { pnew.URL = "/Danh-muc-thu-tuc-hanh-chinh/" + url; }
                                db.SaveChanges();
                                // upload file
                                if (uploadFile[0] != null)
                                {
                                    // IP_ADDRESS records the web server's own first resolved
                                    // address and host name, not the uploader's.
                                    string hostName = Dns.GetHostName();
                                    IPHostEntry ipEntry = Dns.GetHostEntry(hostName);
                                    foreach (HttpPostedFileBase file in uploadFile)
                                    {
                                        // Each file on a new post gets its own timestamp folder.
                                        // The attachment rows use KEY 1, the same key the edit
                                        // branch deletes and recreates.
                                        string filePathUploadFile = UploadFile("uploadFile", "/uploadfile/P" + DateTime.Now.ToString("yyyyMMddHHmmss") + "/", file);
                                        FILE_ATTACH docFile = new FILE_ATTACH();
                                        docFile.ID_POST = id_post_new;
                                        docFile.KEY = 1;
                                        docFile.FILE_NAME = file.FileName;
                                        docFile.URL_FILE = domain_upload_file_document + filePathUploadFile;
                                        docFile.TYPE_FILE = file.ContentType;
                                        docFile.FILE_SIZE = file.ContentLength;
                                        docFile.DOWNLOAD_COUNT = 0;
                                        docFile.IP_ADDRESS = ipEntry.AddressList[0].ToString() + "(" + hostName + ")";
                                        this.db.FILE_ATTACH.Add(docFile);
                                        this.db.SaveChanges();
                                    }
                                }

                                transaction.Commit();
                                TempData["msg"] = "ok";
                                return Redirect("/Post/Index");
                            }
                            else
                            {
                                // The caller may edit only with role 1 or as the post's current
                                // author. Otherwise the action returns before any change, and the
                                // transaction rolls back when it is disposed.
                                POST poldUpdate = db.POSTS.Find(mPost.ID);
                                if (_user.ROLE != 1 && _userprofile.ID != poldUpdate.ID_AUTHOR)
                                {
                                    TempData["msg"] = "notrole";
                                    return Redirect("/Post/Index");
                                }
                                poldUpdate.CATEGORY_ID = mPost.CATEGORY_ID;
                                poldUpdate.HEADING_LVL1 = mPost.HEADING_LVL1;
                                poldUpdate.DESCRIPTION = mPost.DESCRIPTION;
                                poldUpdate.ID_AUTHOR = mPost.ID_AUTHOR;
                                // A new thumbnail replaces the old URL and server path. With no
                                // upload, both keep their stored values.
                                var filePath = UploadFile("IMG_THUMS", "/images_post/" + poldUpdate.POST_NUMBER + "/");
                                if (filePath != null)
                                {
                                    poldUpdate.IMG_THUMS = domain_upload_file + filePath;
                                    poldUpdate.SERVER_FILE = Server.MapPath("~" + filePath);
                                }
                                poldUpdate.DEPENDENT_UNITS_ID = db.USERS.Find(db.USER_PROFILE.Where(up => up.ID == mPost.ID_AUTHOR).FirstOrDefault().USER_ID).DEPENDENT_UNITS_ID;
                                poldUpdate.POST_UPDATE = DateTime.Now;
                                // Any edit stamps the editor as approver with the current time,
                                // whether or not the status changes.
                                poldUpdate.ID_APPROVER = (int)_user.ID;
                                poldUpdate.APPROVER_DATE = DateTime.Now;
                                // Only role 1 can change the status, and a posted STATUS_ID of 0
                                // leaves the current status untouched.
                                if (_user.ROLE == 1 && mPost.STATUS_ID != 0)
                                {
                                    poldUpdate.STATUS_ID = mPost.STATUS_ID;
                                }
                                poldUpdate.CONTENT = mPost.CONTENT.Replace("<p>&nbsp;</p>", "");
                                if (mPost.CLOSE_DATE != "dd/mm/yyyy" && mPost.CLOSE_DATE != null)
                                {
                                    poldUpdate.CLOSE_DATE = DateTime.Parse(mPost.CLOSE_DATE);
                                }
                                // Unlike on insert, the URL is not rebuilt from the heading. It is
                                // taken as posted, so a changed heading keeps the old URL unless
                                // the form also sends a new one.
                                poldUpdate.URL = mPost.URL;
                                db.SaveChanges();

                                // When a new file list arrives, it replaces the post's KEY 1
                                // attachments. When the first entry is null, the existing
                                // attachments stay.
                                if (uploadFile[0] != null)
                                {
                                    // remove file cũ
                                    db.FILE_ATTACH.RemoveRange(db.FILE_ATTACH.Where(f => f.ID_POST == mPost.ID && f.KEY == 1).ToList());
                                    // uplaod file mới
                                    string hostName = Dns.GetHostName();
                                    IPHostEntry ipEntry = Dns.GetHostEntry(hostName);
                                    foreach (HttpPostedFileBase file in uploadFile)
                                    {
                                        // Edit uploads reuse the POST_NUMBER folder, unlike
                                        // insert, which makes a fresh timestamp folder per file.
                                        string filePathUploadFile = UploadFile("uploadFile", "/uploadfile/" + poldUpdate.POST_NUMBER + "/", file);
                                        FILE_ATTACH docFile = new FILE_ATTACH();
                                        docFile.ID_POST = mPost.ID;
                                        docFile.KEY = 1;
                                        docFile.FILE_NAME = file.FileName;
                                        docFile.URL_FILE = domain_upload_file_document + filePathUploadFile;
                                        docFile.TYPE_FILE = file.ContentType;
                                        docFile.FILE_SIZE = file.ContentLength;
                                        docFile.DOWNLOAD_COUNT = 0;
                                        docFile.IP_ADDRESS = ipEntry.AddressList[0].ToString() + "(" + hostName + ")";
                                        this.db.FILE_ATTACH.Add(docFile);
                                        this.db.SaveChanges();
                                    }
                                }
                                transaction.Commit();
                                TempData["msg"] = "ok";
                                return Redirect("/Post/Index");

                            }
                        }
                        catch (Exception)
                        {
                            // Marks the save as failed. Control then falls through to the final
                            // redirect, and the uncommitted transaction rolls back when it is
                            // disposed.
                            TempData["msg"] = "err";
                        }
                    }
                }
            }
            catch
            {
                // Catches failures outside the transaction, such as an error while opening it.
                TempData["msg"] = "err";
            }
            return Redirect("/Post/Index");
        }
        /// <summary>
        /// Review queue: the same projection as Index, limited to status 7. Role 1 sees every
        /// pending post; anyone else sees only their own.
        /// </summary>
        public ActionResult CheckPost()
        {
            List<PostDetail> pd = new List<PostDetail>();
            if (_user.ROLE == 1)
            {
                pd = db.POSTS.Where(p => p.STATUS_ID == 7).OrderByDescending(p => p.POST_DATE).Select(p => new PostDetail
                {
                    ID = (int)p.ID,
                    HEADING_LVL1 = p.HEADING_LVL1,
                    POST_DATE = (DateTime)p.POST_DATE,
                    AUTHOR = db.USER_PROFILE.Where(u => u.ID == p.ID_AUTHOR).FirstOrDefault().NAME,
                    STATUS_ID = (int)p.STATUS_ID,
                    STATUS = db.STATUS.Where(s => s.ID == p.STATUS_ID).FirstOrDefault().NAME,
                    URL = p.URL
                }).ToList();


            }
            else
            {
                pd = db.POSTS.Where(p => p.ID_AUTHOR == _userprofile.ID && p.STATUS_ID == 7).OrderByDescending(p => p.POST_DATE).Select(p => new PostDetail
                {
                    ID = (int)p.ID,
                    HEADING_LVL1 = p.HEADING_LVL1,
                    POST_DATE = (DateTime)p.POST_DATE,
                    AUTHOR = db.USER_PROFILE.Where(u => u.ID == p.ID_AUTHOR).FirstOrDefault().NAME,
                    STATUS_ID = (int)p.STATUS_ID,
                    STATUS = db.STATUS.Where(s => s.ID == p.STATUS_ID).FirstOrDefault().NAME,
                    URL = p.URL
                }).ToList();
            }
            return View(pd);
        }
        /// <summary>
        /// TempData["Role"] passes the caller's role to the view, which may use it to choose which
        /// review or close controls to show.
        /// </summary>
        public ActionResult ViewPost(int? post_id)
        {
            POST post = db.POSTS.Where(p => p.ID == post_id).FirstOrDefault();
            TempData["Role"] = _user.ROLE;
            return View(post);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Upstatus([Bind(Include = "ID, STATUS_ID")] StatusPost stp)
        {
            // Only role 1 may set an arbitrary status. Any other caller is redirected with
            // "notrole" and nothing is saved.
            if (_user.ROLE == 1)
            {
                using (var transaction = this.db.Database.BeginTransaction())
                {
                    try
                    {
                        POST poldUpdate = db.POSTS.Find(stp.ID);
                        poldUpdate.STATUS_ID = stp.STATUS_ID;
                        db.SaveChanges();
                        transaction.Commit();
                        TempData["msg"] = "ok";
                        return Redirect("/Post/CheckPost");
                    }
                    catch
                    {
                        // On failure, the caller returns to the post's detail page rather than to
                        // the list.
                        TempData["msg"] = "err";
                        return Redirect("/Post/ViewPost?post_id=" + stp.ID);
                    }
                }
            }
            else
            {
                TempData["msg"] = "notrole";
                return Redirect("/Post/Index");
            }
        }
        /// <summary>
        /// Toggles between statuses 4 and 5. For example, 7 becomes 4, 4 becomes 5, and 5 becomes 4
        /// again. Role 1 may toggle any post; other callers may toggle only posts they authored.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult ClosePost(int? post_id)
        {
            using (var transaction = this.db.Database.BeginTransaction())
            {
                try
                {
                    POST post = db.POSTS.Find(post_id);
                    if (_user.ROLE == 1 || _userprofile.ID == post.ID_AUTHOR)
                    {
                        if (post.STATUS_ID != 4)
                        {
                            post.STATUS_ID = 4;
                        }
                        else
                        {
                            post.STATUS_ID = 5;
                        }
                        db.SaveChanges();
                        transaction.Commit();
                        TempData["msg"] = "ok";
                        return Redirect("/Post/Index");
                    }
                    else { TempData["msg"] = "notrole"; return Redirect("/Post/Index"); }
                }
                catch
                {
                    TempData["msg"] = "err";
                    // A missing post makes post.ID_AUTHOR throw, so the caller lands here with
                    // "err" and is sent to that ID's detail page.
                    return Redirect("/Post/ViewPost?post_id=" + post_id);
                }
            }
        }

        /// <summary>
        /// Lists every post whose category has CAT_LVL1 6, newest first, with its author name and
        /// how many TAGS rows reference it as ID_POST.
        /// </summary>
        public ActionResult MngTag()
        {
            var pd = db.POSTS.Where(p => p.CATEGORy.CAT_LVL1 == 6).OrderByDescending(p => p.POST_DATE).Select(p => new MngTagPost
            {
                POST_ID = (int)p.ID,
                AUTHOR = db.USER_PROFILE.Where(u => u.ID == p.ID_AUTHOR).FirstOrDefault().NAME,
                CATEGORY_ID = (int)p.CATEGORY_ID,
                COUNT_TAG = db.TAGS.Where(t => t.ID_POST == p.ID).ToList().Count,
                POST_HEADING_LVL1 = p.HEADING_LVL1
            }).ToList();
            return View(pd);
        }

        /// <summary>
        /// Builds the tag-picker partial for one post: the candidate list is every post in the same
        /// category, and ViewBag.Tag holds the tags already linked. TempData["ID_POST"] carries the
        /// post ID so the form can post it back to UpTagPost.
        /// </summary>
        public PartialViewResult PostTag(int? post_id)
        {
            POST post = db.POSTS.Find(post_id);
            var pd = db.POSTS.Where(p => p.CATEGORY_ID == post.CATEGORY_ID).OrderByDescending(p => p.POST_DATE).Select(p => new MngTagPost
            {
                POST_ID = (int)p.ID,
                AUTHOR = db.USER_PROFILE.Where(u => u.ID == p.ID_AUTHOR).FirstOrDefault().NAME,
                CATEGORY_ID = (int)p.CATEGORY_ID,
                COUNT_TAG = db.TAGS.Where(t => t.ID_POST == p.ID).ToList().Count,
                POST_HEADING_LVL1 = p.HEADING_LVL1
            }).ToList();
            ViewBag.Tag = db.TAGS.Where(p => p.ID_POST == post.ID).ToList();
            TempData["ID_POST"] = post_id;
            return PartialView(pd);
        }

        /// <summary>
        /// Replaces a post's whole tag list. The old rows are deleted first, then each selected
        /// post ID is added with ORDER counting up from 1 in the order submitted. For example, [9,
        /// 4] gives 9 ORDER 1 and 4 ORDER 2.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpTagPost(Int32[] tag_post_id, int? post_id)
        {
            try
            {
                // A null post_id skips all work and leaves TempData["msg"] unset.
                if (post_id != null)
                {
                    using (var transaction = this.db.Database.BeginTransaction())
                    {
                        db.TAGS.RemoveRange(db.TAGS.Where(p => p.ID_POST == post_id));
                        db.SaveChanges();

                        int i = 1;
                        // A null array, for example when nothing is ticked, only clears the
                        // existing tags.
                        foreach (int k in tag_post_id ?? new int[0])
                        {
                            TAG tag = new TAG();
                            tag.ID_POST = post_id;
                            tag.TAG_POST_ID = k;
                            tag.ORDER = i;
                            tag.TYPE_TAG_ID = 1;
                            db.TAGS.Add(tag);
                            db.SaveChanges();
                            i++;
                        }

                        transaction.Commit();
                        TempData["msg"] = "ok";
                    }
                }

            }
            catch
            {
                // An exception here skips Commit, so the earlier delete is rolled back and the old
                // tags remain.
                TempData["msg"] = "err";
            }
            return Redirect("/Post/MngTag");
        }

    }
}
