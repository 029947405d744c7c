/*
 * Admin screens for staff profiles, login accounts and per-account menu rights, all read and
 * written through the inherited `db` context. Profiles are saved first, then an account is created
 * against a chosen profile (PARENT_ID), and the new account's ID is written back onto that
 * profile. Rights are picked on a two-level menu tree and replace the account's whole rights set
 * in one transaction. Each POST action reports its outcome through TempData["msg"] ("ok", "userok"
 * or "err") and redirects to a list page rather than rendering a view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;

namespace admin.elravel.gov.vn.Controllers
{
    public class QuanlyuserController : BaseControllers
    {
        public ActionResult Index()
        {
            List<USER_PROFILE> model = db.USER_PROFILE.OrderBy(p => p.ID).ToList();
            return View(model);
        }
        public ActionResult ChangeUserprofile(int? usp_id)
        {
            // The view needs the unit list in both the create and the edit case, so it is loaded
            // before branching.
            ViewBag.Donvi = db.DEPENDENT_UNITS.OrderBy(p => p.ID).ToList();
            // A null id opens an empty form for a new profile; an id with no matching row passes a
            // null model to the view.
            if (usp_id != null)
            {
                USER_PROFILE u = db.USER_PROFILE.Where(p => p.ID == usp_id).FirstOrDefault();
                return View(u);
            }
            else
            {
                return View(new USER_PROFILE());
            }
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveUserprofile([Bind(Include = "ID, NAME ,ADDRESS ,EMAIL ,PHONE_NUMBER ,BIRTHDAY")] ModelNhanvien mUsp)
        {
            USER_PROFILE m = new USER_PROFILE();
            try
            {
                if (ModelState.IsValid)
                {
                    using (var trans = this.db.Database.BeginTransaction())
                    {
                        // ID 0 marks a new profile; any other value edits the row with that key.
                        if (mUsp.ID == 0)
                        {
                            // The posted ADDRESS is used as a DEPENDENT_UNITS key, and the unit's
                            // NAME, not the key, is stored in the profile's ADDRESS.
                            DEPENDENT_UNITS d = this.db.DEPENDENT_UNITS.Find(mUsp.ADDRESS);
                            m.NAME = mUsp.NAME;
                            m.ADDRESS = d.NAME;
                            m.EMAIL = mUsp.EMAIL;
                            m.PHONE_NUMBER = mUsp.PHONE_NUMBER;
                            m.BIRTHDAY = mUsp.BIRTHDAY;
                            this.db.USER_PROFILE.Add(m);
                            this.db.SaveChanges();
                            trans.Commit();
                        }
                        else
                        {
                            DEPENDENT_UNITS d = this.db.DEPENDENT_UNITS.Find(mUsp.ADDRESS);
                            USER_PROFILE u = this.db.USER_PROFILE.Find(mUsp.ID);
                            u.NAME = mUsp.NAME;
                            u.ADDRESS = d.NAME;
                            u.EMAIL = mUsp.EMAIL;
                            u.PHONE_NUMBER = mUsp.PHONE_NUMBER;
                            u.BIRTHDAY = mUsp.BIRTHDAY;
                            this.db.SaveChanges();
                            trans.Commit();
                        }
                        TempData["msg"] = "ok";
                        // The redirect happens inside the using block, so the transaction is
                        // disposed after its commit.
                        return Redirect("/Quanlyuser/Index");
                    }
                }
                // On failed validation the form is reopened without an id, so it comes back empty.
                TempData["msg"] = "err";
                return Redirect("/Quanlyuser/ChangeUserprofile");
            }
            catch
            {
                TempData["msg"] = "err";
                return Redirect("/Quanlyuser/Index");
            }
        }
        public ActionResult RegisterUser()
        {
            List<USER> model = db.USERS.OrderBy(p => p.DEPENDENT_UNITS_ID).ToList();
            return View(model);
        }
        public ActionResult ChangeUser(int? us_id)
        {
            ViewBag.Donvi = db.DEPENDENT_UNITS.OrderBy(p => p.ID).ToList();
            ViewBag.Nhanvien = db.USER_PROFILE.OrderBy(p => p.ID).ToList();
            if (us_id != null)
            {
                USER u = db.USERS.Find(us_id);
                return View(u);
            }
            else
            {
                return View(new USER());
            }
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveUser([Bind(Include = ("ID, USERNAME, EMAIL, ROLE, PARENT_ID, DEPENDENT_UNITS_ID"))] ModelUser mUs)
        {
            USER u = new USER();
            try
            {
                if (ModelState.IsValid)
                {
                    using (var trans = this.db.Database.BeginTransaction())
                    {
                        USER_PROFILE userProfile = this.db.USER_PROFILE.Find(mUs.PARENT_ID);
                        if (mUs.ID == 0)
                        {
                            // The next account number is one above the highest in use, e.g.
                            // existing numbers 3 and 8 give 9.
                            u.USER_NUMBER = db.USERS.Max(p => p.USER_NUMBER) + 1;
                            u.USERNAME = mUs.USERNAME;
                            // A new account starts with a fixed initial password, active, and
                            // USER_TYPE 1.
                            u.PASSWORD = "123456";
                            u.ACTIVE = 1;
                            u.EMAIL = mUs.EMAIL;
                            u.ROLE = mUs.ROLE;
                            u.PARENT_ID = mUs.PARENT_ID;
                            u.USER_TYPE = 1;
                            u.FULLNAME = userProfile.NAME;
                            u.DEPENDENT_UNITS_ID = mUs.DEPENDENT_UNITS_ID;
                            this.db.USERS.Add(u);
                            // This first save is what gives u its ID, which the next step writes
                            // to the profile's USER_ID; the transaction keeps both writes
                            // together.
                            this.db.SaveChanges();
                            this.db.USER_PROFILE.Find(mUs.PARENT_ID).USER_ID = u.ID;
                            this.db.SaveChanges();
                            trans.Commit();
                            // "userok" marks a newly created account, separate from the plain "ok"
                            // used after an edit.
                            TempData["msg"] = "userok";
                        }
                        else
                        {
                            USER update = this.db.USERS.Find(mUs.ID);
                            update.USERNAME = mUs.USERNAME;
                            update.EMAIL = mUs.EMAIL;
                            update.ROLE = mUs.ROLE;
                            update.PARENT_ID = mUs.PARENT_ID;
                            // Edits refresh FULLNAME from the chosen profile but leave the
                            // password, ACTIVE and USER_NUMBER untouched.
                            update.FULLNAME = userProfile.NAME;
                            update.DEPENDENT_UNITS_ID = mUs.DEPENDENT_UNITS_ID;
                            this.db.SaveChanges();
                            trans.Commit();
                            TempData["msg"] = "ok";
                        }
                        return Redirect("/Quanlyuser/RegisterUser");
                    }
                }
                TempData["msg"] = "err";
                return Redirect("/Quanlyuser/ChangeUser");
            }
            catch
            {
                TempData["msg"] = "err";
                return Redirect("/Quanlyuser/RegisterUser");
            }
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult LockUser(int? us_id)
        {
            try
            {
                using (var trans = db.Database.BeginTransaction())
                {
                    USER update = db.USERS.Find(us_id);
                    if (update.ACTIVE == 1)
                    {
                        update.ACTIVE = 0;
                    }
                    else
                    {
                        update.ACTIVE = 1;
                    }
                    db.SaveChanges();
                    trans.Commit();
                    TempData["msg"] = "ok";
                    return Redirect("/Quanlyuser/RegisterUser");
                }
            }
            catch
            {
                TempData["msg"] = "err";
                return Redirect("/Quanlyuser/RegisterUser");
            }
        }
        /// <summary>
        /// Builds the menu tree for the rights page; a null or 0 id sends the caller back to the
        /// account list.
        /// </summary>
        public ActionResult UserRoles(int? us_id)
        {
            if (us_id != null)
            {
                if (us_id != 0)
                {
                    // Top-level entries are those with PARENT_ID 0; ToList runs before Select, so
                    // the cast and projection happen in memory.
                    List<MenuAdmin> menu = db.ADMISSIONs.Where(p => p.PARENT_ID == 0).OrderBy(p => p.ID).ToList().Select(p => new MenuAdmin()
                    {
                        Id = (int)p.ID,
                        Name = p.NAME,
                        Icon_css = p.ICON_CSS,
                        Url = p.URL
                    }).ToList();
                    // Each top-level entry costs one more query to load its direct children, so
                    // the tree is only two levels deep.
                    foreach (MenuAdmin mnua in menu)
                    {
                        List<ADMISSION> adms = db.ADMISSIONs.Where(p => p.PARENT_ID == mnua.Id).ToList();
                        mnua.Submenu = adms.Select(p => new SubMenu()
                        {
                            Id = (int)p.ID,
                            Name = p.NAME,
                            Url = p.URL,
                        }).ToList();
                    }
                    // The account travels to the view through TempData, and its current rights
                    // through ViewBag so the view can mark them.
                    TempData["User"] = db.USERS.Find(us_id);
                    ViewBag.Role = db.USER_RIGHTS.Where(p => p.USERS_ID == us_id).ToList();
                    return View(menu);
                }
            }
            return Redirect("/Quanlyuser/RegisterUser");

        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveUserRoles(int[] menu_id, int user_id)
        {
            try
            {
                if (user_id != 0)
                {
                    using (var trans = db.Database.BeginTransaction())
                    {
                        // Rights are replaced, not merged: all existing rows for the account are
                        // deleted first, so a null or empty menu_id leaves it with none.
                        db.USER_RIGHTS.RemoveRange(db.USER_RIGHTS.Where(p => p.USERS_ID == user_id));
                        db.SaveChanges();
                        // Each posted id adds one row, so an id posted twice gives two rows; if
                        // any save fails the delete is rolled back too.
                        foreach (int id in menu_id ?? new int[0])
                        {
                            USER_RIGHTS us = new USER_RIGHTS();
                            us.ADMINSSION_ID = id;
                            us.USERS_ID = user_id;
                            us.ACTIVER = 1;
                            db.USER_RIGHTS.Add(us);
                            db.SaveChanges();
                        }
                        trans.Commit();
                        TempData["msg"] = "ok";
                    }
                }
                else
                {
                    TempData["msg"] = "err";
                }
            }
            catch
            {
                TempData["msg"] = "err";
            }
            // Every outcome, including the error paths, lands on the account list.
            return Redirect("/Quanlyuser/RegisterUser");
        }
        public ActionResult Roles()
        {
            // Same account list as RegisterUser, ordered by unit.
            List<USER> model = db.USERS.OrderBy(p => p.DEPENDENT_UNITS_ID).ToList();
            return View(model);
        }
    }
}
