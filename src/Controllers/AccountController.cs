/*
 * Signs users in and out of the admin site: a successful login issues an HMAC-SHA256 JWT into an
 * access_token cookie and records the same token in the USER_TOKEN table. POST Login checks the
 * model state and the captcha, finds an active matching user, then writes the cookie and updates
 * or inserts a single token row inside one transaction. Logout clears the session entry, deletes
 * rows holding the cookie's token and expires the cookie.
 */
using admin.elravel.gov.vn.Models;
using JWT;
using JWT.Algorithms;
using JWT.Serializers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace admin.elravel.gov.vn.Controllers
{
    [Authorize]
    public class AccountController : Controller
    {
        /// <summary>
        /// Each action that uses the database creates its own context here. It stays null on
        /// requests that never touch the database, which Dispose checks for.
        /// </summary>
        public ralvevanEntities db;
        [AllowAnonymous]
        public ActionResult Login(string returnUrl)
        {
            ViewBag.ReturnUrl = returnUrl;
            return View();
        }
        /// <summary>
        /// HMAC signing key for the JWT; verifying a token requires this same value.
        /// </summary>
        public string secretKey = "<JWT_SECRET_KEY>";
        [AllowAnonymous]
        public ActionResult Logout()
        {
            Session["temp_user"] = null;
            HttpCookie access = Request.Cookies["access_token"];
            if (access != null)
            {
                string token = access.Value;
                db = new ralvevanEntities();
                // Deletes every row whose TOKEN equals the cookie value, duplicates included. If
                // no row matches, nothing is deleted.
                db.USER_TOKEN.RemoveRange(db.USER_TOKEN.Where(p => p.TOKEN == token));
                db.SaveChanges();
            }
            // Replaces the cookie with an empty one dated a day in the past, so the browser drops
            // it.
            Response.Cookies.Add(new HttpCookie("access_token") { Expires = DateTime.Now.AddDays(-1) });
            return Redirect("/Account/Login");
        }
        [HttpPost]
        [AllowAnonymous]
        [ValidateAntiForgeryToken]
        public ActionResult Login([Bind(Include = "username, password")] LoginViewModel login)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    if (CaptchaMvc.HtmlHelpers.CaptchaHelper.IsCaptchaValid(this, "Validate your captcha"))
                    {
                        db = new ralvevanEntities();
                        using (var trans = db.Database.BeginTransaction())
                        {
                            // The username match ignores case and surrounding spaces, the password
                            // must equal the stored value exactly, and ACTIVE must be 1.
                            var user = db.USERS.Where(p => p.USERNAME.Trim().ToLower() == login.username.Trim().ToLower()
                            && (p.PASSWORD == login.password) && p.ACTIVE == 1).FirstOrDefault();
                            if (user != null)
                            {
                                // The JWT exp claim and the stored EXPIRED value both use this
                                // instant, one minute ahead, while the cookie itself is kept for a
                                // year.
                                DateTime exp = DateTime.Now.AddMinutes(1);
                                string encodeToken = new JwtEncoder(new HMACSHA256Algorithm(), new JsonNetSerializer(), new JwtBase64UrlEncoder()).Encode(new Dictionary<string, object> { { "access_token", login.username }, { "exp", exp } },
                                 secretKey);

                                HttpCookie secretLogin = new HttpCookie("access_token", encodeToken);
                                secretLogin.Expires = DateTime.Now.AddYears(1);
                                Response.Cookies.Add(secretLogin);

                                // Keeps at most one token row per user: the first existing row is
                                // reused and any others are deleted below.
                                var nToken = db.USER_TOKEN.Where(p => p.ID_USERS_RIGHTS == user.ID).FirstOrDefault();
                                if (nToken == null)
                                {
                                    nToken = new USER_TOKEN();
                                    nToken.CREATED = DateTime.Now;
                                }
                                else
                                {
                                    if (db.USER_TOKEN.Where(p => p.ID_USERS_RIGHTS == user.ID).Count() > 1)
                                    {
                                        db.USER_TOKEN.Where(p => p.ID_USERS_RIGHTS == user.ID && p.ID != nToken.ID).ToList()
                                        .ForEach(p =>
                                        {
                                            db.USER_TOKEN.Remove(p);
                                        });
                                    }
                                    nToken.UPDATED = DateTime.Now;
                                }
                                nToken.ID_USERS_RIGHTS = user.ID;
                                nToken.TOKEN = encodeToken;
                                nToken.EXPIRED = exp;
                                // An ID of 0 marks the entity created above, which must be added
                                // before SaveChanges; a reused row is already tracked.
                                if (nToken.ID == 0)
                                {
                                    db.USER_TOKEN.Add(nToken);
                                }
                                db.SaveChanges();
                                // When no user matches, the method leaves the block without
                                // committing and the transaction is disposed uncommitted.
                                trans.Commit();
                                return RedirectToAction("Index", "Home");
                            }
                            else
                                TempData["Message"] = "Tài khoản hoặc mật khẩu không chính xác. Vui lòng kiểm tra lại";
                        }
                        return View();
                    }
                    else
                    {
                        TempData["Message"] = "Nhập lại mã CaptCha";
                    }
                }
            }
            catch (Exception)
            {

            }
            // Reached on invalid model state, a failed captcha or any exception, which is caught
            // and ignored, so the form is shown again.
            return View();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && db != null)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
