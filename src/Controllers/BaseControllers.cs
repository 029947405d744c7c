/*
 * Serves as the base for admin controllers. The constructor opens the entity context in db, which
 * derived controllers share and Dispose releases. Initialize reads the access_token cookie and
 * looks the token up. It then builds the side menu from the user's active rights, extends the
 * token's expiry, and loads the user, profile and dashboard counts into ViewBag and Session, or
 * else redirects to /Account/Login. Helpers turn Vietnamese text into lowercase hyphenated ASCII
 * and save posted files under a dated folder.
 */
using admin.elravel.gov.vn;
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace admin.elravel.gov.vn.Controllers
{

    public class BaseControllers : Controller
    {
        /// <summary>
        /// Created per controller instance; stays null if the constructor's creation throws.
        /// </summary>
        public ralvevanEntities db;
        /// <summary>
        /// Set only when the token matches a row that has not expired; otherwise it stays null.
        /// </summary>
        public USER _user;
        public USER_PROFILE _userprofile;
        /// <summary>
        /// Base URLs, reassigned on every request in Initialize.
        /// </summary>
        public string domain_upload_file, domain_upload_file_document;
        // Extensions that the server runs as code when they are requested: no upload is saved under them.
        static readonly string[] server_script_extensions = { ".aspx", ".ashx", ".asmx", ".svc", ".soap", ".rem", ".xamlx", ".cshtml", ".vbhtml" };
        public BaseControllers()
        {
            try
            {
                db = new ralvevanEntities();
            }
            catch(Exception ex)
            {

            }
        }
        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);
            // Defaults to empty, so a missing cookie leads to the 403 and login redirect at the
            // end.
            string token = "";
            domain_upload_file = "http://uploadimg.example";
            domain_upload_file_document = "http://uploaddoc.example";
            HttpCookie requestCookie = null;
            try
            {
                requestCookie = requestContext.HttpContext.Request.Cookies["access_token"];
                if (requestCookie != null)
                {
                    token = requestCookie.Value.ToString();
                }
            }
            catch (Exception ex)
            {

            }
            if (token != "")
            {
                var userToken = db.USER_TOKEN.Where(p => p.TOKEN == token).FirstOrDefault();
                List<MenuAdmin> listmenu = new List<MenuAdmin>();
                // Active rights (ACTIVER 1) of the token's user whose ADMISSION status is not 0,
                // ordered by ADMINSSION_ID. A token with no matching row yields an empty list, so
                // no menu is built before the redirect below.
                List<USER_RIGHTS> rights = userToken == null ? new List<USER_RIGHTS>() : db.USER_RIGHTS.Include(d => d.ADMISSION).Where(p => p.USERS_ID == userToken.ID_USERS_RIGHTS && p.ACTIVER == 1 && p.ADMISSION.STATUS_ID != 0).OrderBy(p => p.ADMINSSION_ID).ToList();
                // The first pass adds only top-level entries (PARENT_ID 0), so that children in
                // the second pass can find their parent in listmenu.
                foreach (var item in rights)
                {
                    MenuAdmin mna = new MenuAdmin();

                    var menu_parent = db.ADMISSIONs.Where(p => p.ID == item.ADMINSSION_ID).FirstOrDefault();
                    if (menu_parent.PARENT_ID == 0)
                    {
                        mna.Id = Convert.ToInt32(menu_parent.ID);
                        mna.Name = menu_parent.NAME;
                        mna.Icon_css = menu_parent.ICON_CSS;
                        mna.Url = menu_parent.URL;
                        listmenu.Add(mna);
                    }
                }
                // The second pass attaches each child right to its parent. If the parent is
                // already listed, either granted directly or added earlier in this pass, the child
                // joins its Submenu. Otherwise the parent is added with Url "#" as a pure group.
                // Example: rights on children 5 and 6 of parent 2, with no right on 2, give one
                // entry 2 with Url "#" and two submenu items.
                foreach (var item in rights)
                {
                    MenuAdmin mna1 = new MenuAdmin();

                    var menu = db.ADMISSIONs.Where(p => p.ID == item.ADMINSSION_ID).FirstOrDefault();
                    if (menu.PARENT_ID != 0)
                    {
                        SubMenu sm = new SubMenu();
                        sm.Id = Convert.ToInt32(menu.ID);
                        sm.Name = menu.NAME;
                        sm.Url = menu.URL;
                        var menu_item = db.ADMISSIONs.Where(p => p.ID == menu.PARENT_ID).FirstOrDefault();
                        mna1.Id = Convert.ToInt32(menu_item.ID);

                        mna1.Name = menu_item.NAME;
                        mna1.Icon_css = menu_item.ICON_CSS;
                        mna1.Url = menu_item.URL;

                        var findmenu_item = listmenu.FindIndex(r => r.Id.Equals(mna1.Id));
                        if (findmenu_item >= 0)
                        {
                            listmenu[findmenu_item].Submenu.Add(sm);
                        }
                        else
                        {
                            mna1.Submenu.Add(sm);
                            mna1.Url = "#";
                            listmenu.Add(mna1);
                        }
                    }
                }
                if (userToken != null)
                {
                    // An expired token gets 403 and a redirect, and its expiry is not extended.
                    if (userToken.EXPIRED < DateTime.Now)
                    {
                        ModelState.AddModelError("NotAuth", "Không thể xác thực tài khoản");
                        Response.StatusCode = 403;
                        Response.Redirect("/Account/Login");
                    }
                    else
                    {
                        // Each request with a valid token moves EXPIRED to 30 minutes from now, so
                        // access lapses after 30 idle minutes.
                        userToken.UPDATED = DateTime.Now;
                        userToken.EXPIRED = DateTime.Now.AddMinutes(30);
                        db.SaveChanges();
                        //add thông tin người dùng
                        _user = db.USERS.Where(p => p.ID == userToken.ID_USERS_RIGHTS).FirstOrDefault();
                        // The user row is found by the token's ID_USERS_RIGHTS, the same key used
                        // to load the rights above.
                        _userprofile = db.USER_PROFILE.Where(p => p.USER_ID == _user.ID).FirstOrDefault();

                        ViewBag.Menu = listmenu;
                        ViewBag.NguoiDung = _user;
                        ViewBag.NguoiDungProfile = _userprofile;

                        LayoutAdmin lad = new LayoutAdmin();

                        // Layout counts: posts with STATUS_ID 7, answers with STATUS 0, and the
                        // total visitor COUNT, where ?? 0 covers a null sum over no rows.
                        lad.baivietchodang = db.POSTS.Where(p => p.STATUS_ID == 7).Count(); //Bài viết đang chờ phê duyệt
                        lad.cauhoichotraloi = db.ANSWERs.Where(a => a.STATUS == 0).Count(); // số câu hỏi người dùng chưa trả lời
                        lad.soluottruycap = db.STATISTICS_VISITOR.Sum(s => s.COUNT) ?? 0;  //số lượng người đã truy cập
                        ViewBag.LayoutAdmin = lad;

                        // Keeps the user in Session for code outside this controller instance.
                        Session["temp_user"] = _user;
                    }
                }
                else
                {
                    // A cookie whose token matches no row redirects without setting a 403 or a
                    // model error.
                    Response.Redirect("/Account/Login");
                }
            }
            else
            {
                ModelState.AddModelError("NotAuth", "Không thể xác thực tài khoản");
                Response.StatusCode = 403;
                Response.Redirect("/Account/Login");

            }
        }


        protected override void Dispose(bool disposing)
        {
            // db is null when the constructor failed to create it.
            if (disposing && db != null)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hàm dùng convert chuỗi utf8 sang ascii
        /// </summary>
        public string convert_utf8_to_ascii(string str)
        {
            // Steps run in a fixed order: trim, strip punctuation, map accented letters to base
            // letters, turn spaces and slashes into hyphens, then lowercase. Example: "Đà Nẵng,
            // 2020" becomes "Đà Nẵng 2020", then "Da Nang 2020", then "Da-Nang-2020", and finally
            // "da-nang-2020".
            string temp = str.Trim();
            // Hyphens in the input are removed here, before the hyphenating step, so only spaces,
            // "/" and "\" produce hyphens in the result.
            temp = Replace(temp, @"-|""|'|,|;|+|!|@|#|$|%|^|&|*|(|)|?|<|>|.|:", "");
            temp = Replace(temp, @"à|á|ạ|ả|ã|â|ầ|ấ|ậ|ẩ|ẫ|ă|ằ|ắ|ặ|ẳ|ẵ", "a");
            temp = Replace(temp, @"è|é|ẹ|ẻ|ẽ|ê|ề|ế|ệ|ể|ễ", "e");
            temp = Replace(temp, @"ì|í|ị|ỉ|ĩ", "i");
            temp = Replace(temp, @"ò|ó|ọ|ỏ|õ|ô|ồ|ố|ộ|ổ|ỗ|ơ|ờ|ớ|ợ|ở|ỡ", "o");
            temp = Replace(temp, @"ù|ú|ụ|ủ|ũ|ư|ừ|ứ|ự|ử|ữ", "u");
            temp = Replace(temp, @"ỳ|ý|ỵ|ỷ|ỹ", "y");
            temp = Replace(temp, @"đ", "d");
            temp = Replace(temp, @"À|Á|Ạ|Ả|Ã|Â|Ầ|Ấ|Ậ|Ẩ|Ẫ|Ă|Ằ|Ắ|Ặ|Ẳ|Ẵ", "A");
            // The whole result is lowercased at the end, so the case of each replacement letter
            // does not affect the output.
            temp = Replace(temp, @"È|É|Ẹ|Ẻ|Ẽ|Ê|Ề|Ế|Ệ|Ể|Ễ", "e");
            temp = Replace(temp, @"Ì|Í|Ị|Ỉ|Ĩ", "I");
            temp = Replace(temp, @"Ò|Ó|Ọ|Ỏ|Õ|Ô|Ồ|Ố|Ộ|Ổ|Ỗ|Ơ|Ờ|Ớ|Ợ|Ở|Ỡ", "O");
            temp = Replace(temp, @"Ù|Ú|Ụ|Ủ|Ũ|Ư|Ừ|Ứ|Ự|Ử|Ữ", "u");
            temp = Replace(temp, @"Ỳ|Ý|Ỵ|Ỷ|Ỹ", "Y");
            temp = Replace(temp, @"Đ", "D");
            temp = Replace(temp, @" |/|\", "-");
            return temp.ToLower();
        }

        /// <summary>
        /// Hàm dùng thay thế 1 số kí tự
        /// </summary>
        public string Replace(string str, string o, string n)
        {
            // Splits the pattern on '|' and replaces each piece literally, one after another. This
            // is plain substring replacement, not a regex, so pieces such as "." or "*" match only
            // themselves.
            foreach (var item in o.Split('|'))
            {
                str = str.Replace(item, n);
            }
            return str;
        }


        /// <summary>
        /// Returns the web path upload_to + yyyyMMdd/ + ticks + extension of the saved file. It
        /// returns null when the request has no files, the file is missing or empty, the extension
        /// is in server_script_extensions, or saving throws. Request.Files must be non-empty even
        /// when a file is passed in.
        /// </summary>
        public string UploadFile(string inputname, string upload_to = "/uploadfile/", HttpPostedFileBase file = null)
        {
            try
            {
                file = file ?? Request.Files[inputname];
                if (Request.Files.Count > 0)
                {
                    if (file != null && file.ContentLength > 0)
                    {
                        // The extension is lowercased before the check, so ".ASPX" is refused too.
                        // The client's file name is otherwise discarded.
                        var extension = Path.GetExtension(file.FileName).ToLower();
                        if (server_script_extensions.Contains(extension)) return null;
                        var fileName = DateTime.Now.Ticks.ToString();
                        var path_folder = upload_to;
                        path_folder += DateTime.Now.ToString("yyyyMMdd/");
                        // MapPath turns the virtual folder into a physical path under the app
                        // root, and the day's folder is created on the first upload.
                        string pathFolder = Server.MapPath("~" + path_folder);
                        var path = Path.Combine(pathFolder, fileName + extension);
                        try
                        {
                            if (!Directory.Exists(pathFolder))
                            {
                                Directory.CreateDirectory(pathFolder);
                            }
                            file.SaveAs(path);
                            return path_folder + fileName + extension;
                        }
                        catch (Exception ex)
                        {
                            return null;
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
