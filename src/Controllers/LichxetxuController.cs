/*
 * Manages trial calendar entries grouped by dependent unit, using the db context and _user that
 * BaseControllers supplies. Index lists every unit, and Viewlxx lists one unit's entries.
 * CreateLichXetxu renders the entry form for a unit, either blank or filled from an existing
 * entry. SaveLichxx writes the posted fields inside a transaction. It reports the outcome through
 * TempData "msg" as "ok" or "err", then redirects.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using admin.elravel.gov.vn.Models;
using System.Data;
using System.Data.Entity;
using admin.elravel.gov.vn.Objects;

namespace admin.elravel.gov.vn.Controllers
{
    public class LichxetxuController : BaseControllers
    {
        public ActionResult Index()
        {
            var list = db.DEPENDENT_UNITS.OrderBy(p => p.ID).ToList();
            return View(list);
        }
        /// <summary>
        /// A null or 0 lxx_id means a new entry. A null dv_id makes the Donvi lookup return null.
        /// An lxx_id with no matching row hands the partial a null model.
        /// </summary>
        public PartialViewResult CreateLichXetxu(int? dv_id, int? lxx_id)
        {
            this.ViewBag.Trail_level = db.LEVEL_TRIAL.OrderBy(p => p.ID).ToList();
            ViewData["Donvi"] = db.DEPENDENT_UNITS.Where(p => p.ID == dv_id).FirstOrDefault();
            if (lxx_id != 0 && lxx_id != null)
            {
                var entry = db.TRAIL_CALENDAR.Where(p => p.ID == lxx_id).FirstOrDefault();
                return PartialView(entry);
            }
            else
            {
                return PartialView(new TRAIL_CALENDAR());
            }
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveLichxx([Bind(Include = "ID, CASE_NAME , TRIAL_LEVEL_ID , DEPENDENT_UNITS_ID, ADDRESS, DATE_TIME")] Trail_Calendar mTrcl)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        if (mTrcl.ID == 0)
                        {
                            var md = new TRAIL_CALENDAR();
                            md.CASE_NAME = mTrcl.CASE_NAME;
                            md.TRIAL_LEVEL_ID = mTrcl.TRIAL_LEVEL_ID;
                            md.DEPENDENT_UNITS_ID = mTrcl.DEPENDENT_UNITS_ID;
                            md.ADDRESS = mTrcl.ADDRESS;
                            md.DATE_TIME = mTrcl.DATE_TIME;
                            // New rows start active and are stamped with the server's local time
                            // and the current user's ID. Updates leave these three fields
                            // untouched.
                            md.ACTIVE = true;
                            md.DATE_CREATE = DateTime.Now;
                            md.USERS_ID = _user.ID;
                            db.TRAIL_CALENDAR.Add(md);
                            db.SaveChanges();
                            transaction.Commit();
                            TempData["msg"] = "ok";
                        }
                        else
                        {
                            // Find looks the row up by primary key. Only the posted fields are
                            // copied onto it.
                            var md = db.TRAIL_CALENDAR.Find(mTrcl.ID);
                            md.CASE_NAME = mTrcl.CASE_NAME;
                            md.TRIAL_LEVEL_ID = mTrcl.TRIAL_LEVEL_ID;
                            md.DEPENDENT_UNITS_ID = mTrcl.DEPENDENT_UNITS_ID;
                            md.ADDRESS = mTrcl.ADDRESS;
                            md.DATE_TIME = mTrcl.DATE_TIME;
                            db.SaveChanges();
                            transaction.Commit();
                            TempData["msg"] = "ok";
                            // Only the update path returns here, back to the unit's list. An
                            // insert falls through to the Index redirect below.
                            return Redirect("/Lichxetxu/Viewlxx?dv_id=" + mTrcl.DEPENDENT_UNITS_ID);
                        }
                    }
                    
                }
                else
                {
                    TempData["msg"] = "err";

                }
            }
            catch (Exception e)
            {
                // Any exception lands here and becomes "err". A transaction that is disposed
                // without Commit is rolled back.
                TempData["msg"] = "err";
            }
            return Redirect("/Lichxetxu/Index");
        }
        public ActionResult Viewlxx(int? dv_id)
        {
            ViewData["Donvi"] = db.DEPENDENT_UNITS.Where(p => p.ID == dv_id).FirstOrDefault();
            // Sorted by highest ID first.
            var list = db.TRAIL_CALENDAR.Where(p => p.DEPENDENT_UNITS_ID == dv_id).OrderByDescending(p => p.ID).ToList();
            return View(list);
        }
    }
}
