/*
 * Provides the admin screens for six lookup tables: categories, menus, trial levels, document
 * types, units and question types. Most tables use three actions: a GET that lists rows ordered by
 * ID, a GET that shows an edit form (a blank entity when no id is given), and an
 * anti-forgery-protected POST that saves the form. Each save inserts when the posted ID is 0 and
 * otherwise loads the row by key and overwrites it, inside a database transaction that is
 * committed only after SaveChanges succeeds. Results reach the next page through TempData["msg"]
 * ("ok" or "err") and a redirect to a hard-coded path. Two POST actions toggle a status column on
 * a category or a menu row.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;

namespace admin.elravel.gov.vn.Controllers
{
    

    public class QuanLyDanhMucController : BaseControllers
    {
        /// <summary>
        /// Lists every category, ordered by ID, as the model of the Index view.
        /// </summary>
        public ActionResult Index()
        {
            List<CATEGORy> categories = db.CATEGORIES.OrderBy(p => p.ID).ToList();
 
            return View(categories);
        }

        /// <summary>
        /// Prepares the category form. With no cat_id the view gets a new CATEGORy whose ID is 0,
        /// so the posted form makes SaveCategory insert. With an id that matches no row,
        /// FirstOrDefault returns null and the view receives a null model.
        /// </summary>
        public ActionResult ChangeCategores(int? cat_id)
        {
         
            // The full menu list fills the menu choice on the form.
            ViewBag.Menucat = db.CONFIG_MENU.OrderBy(p => p.ID).ToList();
            // Only categories whose CAT_LVL1 is 0 are offered in this list; other categories never
            // appear in it.
            ViewBag.CatLv1 = db.CATEGORIES.Where(p => p.CAT_LVL1 == 0).ToList();
            
            if (cat_id != null)
            {
                CATEGORy category = db.CATEGORIES.Where(p => p.ID == cat_id).FirstOrDefault();
                return View(category);
            }
            return View(new CATEGORy());
        }

        /// <summary>
        /// The Bind whitelist limits which posted fields reach ModelCategory; any other property
        /// keeps its default value.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveCategory([Bind(Include = @"ID, MENU_ID ,CAT_NUMBER ,CAT_NAME ,CAT_TYPE ,DESCRTIPTION  ,CAT_LVL1 ,URL_TITLE ,ICON_CSS ,STATUS_ID ,STT ,DISPLAY_HOME")] ModelCategory mcat)
        {
            // Built before the try block but used only on the insert path; the edit path loads its
            // own tracked entity.
            CATEGORy category = new CATEGORy();
            try
            {
                // An invalid model skips the database entirely and redirects to the form without
                // an id, so the user sees a blank form rather than the row they were editing.
                if (ModelState.IsValid)
                {
                    // If anything throws before Commit, disposing the uncommitted transaction
                    // rolls it back, and the catch block reports "err".
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        // ID 0 is the insert marker because a blank CATEGORy from ChangeCategores
                        // carries the default int value.
                        if (mcat.ID == 0)
                        {
                            category.MENU_ID = mcat.MENU_ID;
                            category.CAT_NUMBER = mcat.CAT_NUMBER;
                            category.CAT_NAME = mcat.CAT_NAME;
                            category.CAT_TYPE = mcat.CAT_TYPE;
                            category.DESCRTIPTION = mcat.DESCRTIPTION;
                            category.CAT_LVL1 = mcat.CAT_LVL1;
                            category.URL_TITLE = mcat.URL_TITLE;
                            category.ICON_CSS =  mcat.ICON_CSS;
                            // The posted bool flags become 1/0 numeric columns; a false or missing
                            // value stores 0.
                            if (mcat.STATUS_ID == true)
                            {
                                category.STATUS_ID = 1;
                            }
                            else
                            {
                                category.STATUS_ID = 0;
                            }
                            // STT is derived from CAT_NUMBER rather than from the posted STT
                            // field. For example, CAT_NUMBER "12" gives STT 12, while a
                            // non-numeric value such as "A1" makes int.Parse throw a
                            // FormatException, which the catch block turns into "err".
                            category.STT = int.Parse(mcat.CAT_NUMBER);
                            if (mcat.DISPLAY_HOME == true)
                            {
                                category.DISPLAY_HOME = 1;
                            }
                            else
                            {
                                category.DISPLAY_HOME = 0;
                            }
                            db.CATEGORIES.Add(category);
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        else
                        {
                            // Find returns a tracked entity, so no Add is needed: SaveChanges
                            // writes the changed columns. If no row has this ID, Find yields null,
                            // the next line throws, and the catch block reports "err".
                            CATEGORy categoryModelEdit = db.CATEGORIES.Find(mcat.ID);
                            categoryModelEdit.MENU_ID = mcat.MENU_ID;
                            categoryModelEdit.CAT_NUMBER = mcat.CAT_NUMBER;
                            categoryModelEdit.CAT_NAME = mcat.CAT_NAME;
                            categoryModelEdit.CAT_TYPE = mcat.CAT_TYPE;
                            categoryModelEdit.DESCRTIPTION = mcat.DESCRTIPTION;
                            categoryModelEdit.CAT_LVL1 = mcat.CAT_LVL1;
                            categoryModelEdit.URL_TITLE = mcat.URL_TITLE;
                            categoryModelEdit.ICON_CSS = mcat.ICON_CSS;
                            if (mcat.STATUS_ID == true)
                            {
                                categoryModelEdit.STATUS_ID = 1;
                            }
                            else
                            {
                                categoryModelEdit.STATUS_ID =  0;
                            }
                            // STT is recomputed from CAT_NUMBER on every edit, so renumbering
                            // CAT_NUMBER also changes STT.
                            categoryModelEdit.STT = int.Parse(mcat.CAT_NUMBER);
                            if (mcat.DISPLAY_HOME == true)
                            {
                                categoryModelEdit.DISPLAY_HOME = 1;
                            }
                            else
                            {
                                categoryModelEdit.DISPLAY_HOME = 0;
                            }

                            db.SaveChanges();
                            transaction.Commit();
                        }
                        // TempData keeps the message across the redirect so the next page can read
                        // it once.
                        TempData["msg"] = "ok";
                        return Redirect("/QuanLyDanhMuc/Index");
                    }
                }
                else
                {
                    TempData["msg"] = "err";
                    return Redirect("/QuanLyDanhMuc/ChangeCategores");
                }
            }
            catch
            {
                // Every exception lands here, including parse failures and database errors. The
                // redirect goes to the blank form without an id.
                TempData["msg"] = "err";
                return Redirect("/QuanLyDanhMuc/ChangeCategores");
            }
        }

        /// <summary>
        /// Flips a category's STATUS_ID: 1 becomes 0, and any other value becomes 1. For example, 0
        /// becomes 1, and a stored 2 also becomes 1.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpstatusCat(int? cat_id)
        {
            using (var transaction = db.Database.BeginTransaction())
            {
                // A null or 0 id skips the update, but the action still reports "ok" below.
                if (cat_id != 0 && cat_id != null)
                {
                  CATEGORy catModel= db.CATEGORIES.Find(cat_id);
                    if (catModel.STATUS_ID == 1)
                    {
                        catModel.STATUS_ID = 0;
                    }
                    else
                    {
                        catModel.STATUS_ID = 1;
                    }
                    db.SaveChanges();
                    transaction.Commit();
                }
                // This is set whether or not a row was changed. Because it sits inside the using
                // block, the redirect result is built before the transaction is disposed.
                TempData["msg"] = "ok";
                return Redirect("/QuanLyDanhMuc/Index");
            }
        }


        /// <summary>
        /// Lists every CONFIG_MENU row, ordered by ID.
        /// </summary>
        public ActionResult Menu()
        {
            List<CONFIG_MENU> configMenus = db.CONFIG_MENU.OrderBy(p => p.ID).ToList();
            return View(configMenus);
        }

        public ActionResult Changemenu(int? mnu_id)
        {
            
            // Only menus with PARENT_ID 0 are offered as parents, so the form can choose only a
            // top-level menu as the parent.
            ViewBag.MenuCha = db.CONFIG_MENU.Where(p => p.PARENT_ID == 0).OrderBy(p => p.ID).ToList();
            // STATUS rows with CODE 1 supply the status choices for the menu form.
            ViewBag.DispType = db.STATUS.Where(p => p.CODE == 1).OrderBy(p => p.ID).ToList();

            // With no id, a new CONFIG_MENU with ID 0 makes SaveMenu insert. An unknown id gives a
            // null model.
            if (mnu_id != null)
            {
                CONFIG_MENU menu = db.CONFIG_MENU.Where(p => p.ID == mnu_id).FirstOrDefault();
                return View(menu);
            }
            return View(new CONFIG_MENU());
        }

        /// <summary>
        /// Unlike SaveCategory, SaveMenu copies STATUS_ID and STT straight from the bound model.
        /// Only DISPLAY_FOOTER is converted from bool to 1/0.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveMenu([Bind(Include = @"ID, PARENT_ID ,MENU_NAME ,ICON_CSS ,URL ,STATUS_ID ,STT ,DISPLAY_FOOTER")] ModelConfig_Menu mmenu)
        {
            CONFIG_MENU menu = new CONFIG_MENU();
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        // ID 0 means insert. Any other ID loads the existing row by key.
                        if (mmenu.ID == 0)
                        {
                            menu.PARENT_ID = mmenu.PARENT_ID;
                            menu.MENU_NAME = mmenu.MENU_NAME;
                            menu.ICON_CSS = mmenu.ICON_CSS;
                            menu.URL = mmenu.URL;
                            menu.STATUS_ID = mmenu.STATUS_ID;
                            menu.STT = mmenu.STT;
                            if (mmenu.DISPLAY_FOOTER == true)
                            {
                                menu.DISPLAY_FOOTER = 1;
                            }
                            else
                            {
                                menu.DISPLAY_FOOTER = 0;
                            }
                            db.CONFIG_MENU.Add(menu);
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        else
                        {
                            // If no row has this ID, Find yields null, the next assignment throws,
                            // and the catch block reports "err".
                            CONFIG_MENU menuModelEdit = db.CONFIG_MENU.Find(mmenu.ID);
                            menuModelEdit.PARENT_ID = mmenu.PARENT_ID;
                            menuModelEdit.MENU_NAME = mmenu.MENU_NAME;
                            menuModelEdit.ICON_CSS = mmenu.ICON_CSS;
                            menuModelEdit.URL = mmenu.URL;
                            menuModelEdit.STATUS_ID = mmenu.STATUS_ID;
                            menuModelEdit.STT = mmenu.STT;
                            if (mmenu.DISPLAY_FOOTER == true)
                            {
                                menuModelEdit.DISPLAY_FOOTER = 1;
                            }
                            else
                            {
                                menuModelEdit.DISPLAY_FOOTER = 0;
                            }
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        TempData["msg"] = "ok";
                        return Redirect("/QuanLyDanhMuc/Menu");
                    }
                }
                else
                {
                    // Validation failure returns to the blank menu form, while an exception
                    // (below) returns to the menu list instead.
                    TempData["msg"] = "err";
                    return Redirect("/QuanLyDanhMuc/Changemenu");
                }
            }
            catch
            {
                TempData["msg"] = "err";
                return Redirect("/QuanLyDanhMuc/Menu");
            }
        }


        /// <summary>
        /// Toggles a menu's STATUS_ID between 11 and 1: 11 becomes 1, and any other value becomes
        /// 11. For example, 1 becomes 11, and a stored 5 also becomes 11.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpstatusMenu(int? mnu_id)
        {
            using (var transaction = db.Database.BeginTransaction())
            {
                // A null or 0 id leaves the table untouched, yet the action still reports "ok".
                if (mnu_id != 0 && mnu_id != null)
                {
                    CONFIG_MENU menuModel = db.CONFIG_MENU.Find(mnu_id);
                    if (menuModel.STATUS_ID == 11)
                    {
                        menuModel.STATUS_ID = 1;
                    }
                    else
                    {
                        menuModel.STATUS_ID = 11;
                    }
                    db.SaveChanges();
                    transaction.Commit();
                }
            }
            // Here TempData and the redirect come after the transaction is disposed, unlike
            // UpstatusCat, where they sit inside the using block.
            TempData["msg"] = "ok";
            return Redirect("/QuanLyDanhMuc/Menu");
        }

        /// <summary>
        /// Lists every LEVEL_TRIAL row, ordered by ID.
        /// </summary>
        public ActionResult Capxetxu()
        {
            List<LEVEL_TRIAL> levels = db.LEVEL_TRIAL.OrderBy(p => p.ID).ToList();
            return View(levels);
        }

        /// <summary>
        /// No ViewBag data is needed because a trial level has only a name. A null id gives a blank
        /// entity with ID 0, which makes SaveCapxetxu insert.
        /// </summary>
        public ActionResult Changecapxetxu(int? cxx_id)
        {
            if(cxx_id != null)
            {
                LEVEL_TRIAL level = db.LEVEL_TRIAL.Where(p => p.ID == cxx_id).FirstOrDefault();
                return View(level);
            }
            return View(new LEVEL_TRIAL());
        }

        /// <summary>
        /// Only ID and NAME_LEVEL are bound. Insert and edit differ only in whether the row is
        /// created or loaded by key.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveCapxetxu([Bind(Include = @"ID, NAME_LEVEL")] ModeLever_Trail mlvTrail)
        {
            LEVEL_TRIAL level = new LEVEL_TRIAL();
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        if (mlvTrail.ID == 0)
                        {
                            level.NAME_LEVEL = mlvTrail.NAME_LEVEL;
                            db.LEVEL_TRIAL.Add(level);
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        else
                        {
                            // A missing ID makes Find return null, so the next line throws and the
                            // catch block reports "err".
                            LEVEL_TRIAL levelModelEdit = db.LEVEL_TRIAL.Find(mlvTrail.ID);
                            levelModelEdit.NAME_LEVEL = mlvTrail.NAME_LEVEL;
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        TempData["msg"] = "ok";
                        return Redirect("/QuanLyDanhMuc/Capxetxu");
                    }
                }
                else
                {
                    TempData["msg"] = "err";
                    // Validation failure returns to the blank form, while exceptions return to the
                    // list.
                    return Redirect("/QuanLyDanhMuc/Changecapxetxu");
                }
            }
            catch
            {
                TempData["msg"] = "err";
                return Redirect("/QuanLyDanhMuc/Capxetxu");
            }
        }

        /// <summary>
        /// Lists every DOCUMENT_TYPE row, ordered by ID.
        /// </summary>
        public ActionResult Loaitailieu()
        {
            List<DOCUMENT_TYPE>document_TYPEs = db.DOCUMENT_TYPE.OrderBy(p => p.ID).ToList();
            return View(document_TYPEs);
        }

        /// <summary>
        /// Uses Find instead of Where/FirstOrDefault. Both give null for an unknown id, but Find
        /// can return an entity already tracked by the context without querying.
        /// </summary>
        public ActionResult Changeloaitailieu(int? doctype_id)
        {
            if(doctype_id != null)
            {
                DOCUMENT_TYPE document_Type = db.DOCUMENT_TYPE.Find(doctype_id);
                return View(document_Type);
            }
            return View(new DOCUMENT_TYPE());
        }

        /// <summary>
        /// Saves a document type's NAME. ID 0 inserts, and any other ID edits that row.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveLoaitailieu([Bind(Include = @"ID, NAME")] ModelDocument_Type mDcmtp)
        {
            DOCUMENT_TYPE document_Type = new DOCUMENT_TYPE();
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        if (mDcmtp.ID == 0)
                        {
                            document_Type.NAME = mDcmtp.NAME;
                            db.DOCUMENT_TYPE.Add(document_Type);
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        else
                        {
                            // If no row has this ID, Find yields null and the assignment throws,
                            // which the catch block turns into "err".
                            DOCUMENT_TYPE document_TypeEdit = db.DOCUMENT_TYPE.Find(mDcmtp.ID);
                            document_TypeEdit.NAME = mDcmtp.NAME;
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        TempData["msg"] = "ok";
                        return Redirect("/QuanLyDanhMuc/Loaitailieu");
                    }
                }
                else
                {
                    TempData["msg"] = "err";
                    return Redirect("/QuanLyDanhMuc/Changeloaitailieu");
                }
            }
            catch
            {
                TempData["msg"] = "err";
                return Redirect("/QuanLyDanhMuc/Loaitailieu");
            }
        }

        /// <summary>
        /// Lists every DEPENDENT_UNITS row, ordered by ID.
        /// </summary>
        public ActionResult Donvi()
        {
            List<DEPENDENT_UNITS> dEPENDENT_UNITs = db.DEPENDENT_UNITS.OrderBy(p => p.ID).ToList();
            return View(dEPENDENT_UNITs);
        }

        /// <summary>
        /// A null dv_id gives a blank unit with ID 0, which makes SaveDonvi insert. An unknown id
        /// gives a null model.
        /// </summary>
        public ActionResult Changedonvi(int? dv_id)
        {
            if(dv_id != null)
            {
                DEPENDENT_UNITS dEPENDENT_UNITS = db.DEPENDENT_UNITS.Where(p => p.ID == dv_id).FirstOrDefault();
                return View(dEPENDENT_UNITS);
            }
            return View(new DEPENDENT_UNITS());
        }

        /// <summary>
        /// Binds ID, NAME and DISTRICT. Both the insert and edit paths copy NAME and DISTRICT.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveDonvi([Bind(Include = @"ID, NAME, DISTRICT")] ModelDonvi mDv)
        {
            DEPENDENT_UNITS dEPENDENT_UNITS = new DEPENDENT_UNITS();
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        if (mDv.ID == 0)
                        {
                            dEPENDENT_UNITS.NAME = mDv.NAME;
                            dEPENDENT_UNITS.DISTRICT = mDv.DISTRICT;
                            db.DEPENDENT_UNITS.Add(dEPENDENT_UNITS);
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        else
                        {
                            // Loads the tracked row by key. If the ID has no row, the null result
                            // makes the next line throw, and "err" is reported.
                            DEPENDENT_UNITS dEPENDENT_UNITSEdit = db.DEPENDENT_UNITS.Find(mDv.ID);
                            dEPENDENT_UNITSEdit.NAME = mDv.NAME;
                            dEPENDENT_UNITSEdit.DISTRICT = mDv.DISTRICT;
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        TempData["msg"] = "ok";
                        return Redirect("/QuanLyDanhMuc/Donvi");
                    }
                }
                else
                {
                    TempData["msg"] = "err";
                    return Redirect("/QuanLyDanhMuc/Changedonvi");
                }
            }
            catch
            {
                TempData["msg"] = "err";
                return Redirect("/QuanLyDanhMuc/Donvi");
            }
        }

        /// <summary>
        /// Lists every ANSWER_TYPE row, ordered by ID.
        /// </summary>
        public ActionResult Loaicauhoi()
        {
            List<ANSWER_TYPE> answer_TYPEs = db.ANSWER_TYPE.OrderBy(p => p.ID).ToList();
            return View(answer_TYPEs);
        }

        /// <summary>
        /// With no lch_id the form starts from a new ANSWER_TYPE with ID 0. An unknown id gives a
        /// null model.
        /// </summary>
        public ActionResult Changeloaicauhoi(int? lch_id)
        {
            if (lch_id != null)
            {
                ANSWER_TYPE answer_Type = db.ANSWER_TYPE.Where(p => p.ID == lch_id).FirstOrDefault();
                return View(answer_Type);
            }
            return View(new ANSWER_TYPE());
        }

        /// <summary>
        /// Saves a question type's NAME and DESCRIPTION. It follows the same ID-0-inserts rule and
        /// the same "ok"/"err" redirects as the other save actions.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveLoaicauhoi([Bind(Include = @"ID, NAME, DESCRIPTION")] ModelLoaicauhoi mLch)
        {
            ANSWER_TYPE answer_Type = new ANSWER_TYPE();
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        if (mLch.ID == 0)
                        {
                            answer_Type.NAME = mLch.NAME;
                            answer_Type.DESCRIPTION = mLch.DESCRIPTION;
                            db.ANSWER_TYPE.Add(answer_Type);
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        else
                        {
                            // Find returns a tracked row, so assigning its fields is enough for
                            // SaveChanges. A missing row leads to the catch block.
                            ANSWER_TYPE loaicauMod = db.ANSWER_TYPE.Find(mLch.ID);
                            loaicauMod.NAME = mLch.NAME;
                            loaicauMod.DESCRIPTION = mLch.DESCRIPTION;
                            db.SaveChanges();
                            transaction.Commit();
                        }
                        TempData["msg"] = "ok";
                        return Redirect("/QuanLyDanhMuc/Loaicauhoi");
                    }
                }
                else
                {
                    TempData["msg"] = "err";
                    return Redirect("/QuanLyDanhMuc/Changeloaicauhoi");
                }
            }
            catch
            {
                // Exceptions return to the question-type list, while validation failures return to
                // the blank form.
                TempData["msg"] = "err";
                return Redirect("/QuanLyDanhMuc/Loaicauhoi");
            }
        }




    }
}
