/*
 * Serves the admin home dashboard and the current user's account forms. Index builds a LayoutHome
 * from table counts, posts with status 7, per-unit post and calendar counts, and answers with
 * STATUS 0; About and Contact feed views with visitor statistics and per-unit post counts.
 * Profiles renders an edit partial, and SaveUserprofile and SavePass write posted changes inside a
 * transaction. Each POST action puts an outcome code in TempData["msg"] and redirects to
 * /Home/Index, where the next request can read it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;
using System.Net.Mail;

namespace admin.elravel.gov.vn.Controllers
{
    public class HomeController : BaseControllers
    {
        public ActionResult Index()
        {
            LayoutHome home = new LayoutHome();
            // Each count is its own database query, and this one is repeated for tongsolichxetxu
            // below, so both properties hold the same number.
            home.lichxetxu = db.TRAIL_CALENDAR.Count();
            home.tongsobaiviet = db.POSTS.Count();
            home.tongsochuyenmuctin = db.CATEGORIES.Count();
            home.tongsotailieu = db.DOCUMENTS.Count();
            home.tongsocauhoiphapluat = db.ANSWERs.Count();
            home.tongsolichxetxu = db.TRAIL_CALENDAR.Count();
            home.tongsodiachilienket = db.LINK_CONFIG.Count();
            home.tongsouserdangnhap = db.USERS.Count();
            //bai viet cho duyet
            List<PostWating> pwt = new List<PostWating>();
            // The Count runs the filter once more before the projection; with no matching posts
            // pwt stays an empty list rather than null.
            if (db.POSTS.Where(p => p.STATUS_ID == 7).Count() > 0)
            {
                 // Author comes from a per-row subquery against USER_PROFILE inside the same LINQ
                 // to Entities query, and the POST_DATE cast assumes every matching row has a
                 // date.
                 pwt = db.POSTS.Where(p => p.STATUS_ID == 7)
                .Select(p => new PostWating
                {
                    Id = (int)p.ID,
                    Heading_lv1 = p.HEADING_LVL1,
                    Post_date = (DateTime)p.POST_DATE,
                    Dependent_units = p.DEPENDENT_UNITS.NAME,
                    Author = db.USER_PROFILE.Where(u => u.ID == p.ID_AUTHOR).FirstOrDefault().NAME
                }).ToList();
            }
            home.baivietchodang = pwt;
            List<PostOfDependent> podd = new List<PostOfDependent>();
            List<TrailOfDependent> trdd = new List<TrailOfDependent>();
            // The units are loaded first, then two count queries run per unit, so 5 units cost 10
            // extra round trips.
            foreach (var item in db.DEPENDENT_UNITS.ToList())
            {
                PostOfDependent pos = new PostOfDependent();
                pos.tendonvi = item.NAME;
                pos.sobaiviet = db.POSTS.Where(po => po.DEPENDENT_UNITS_ID == item.ID).Count();
                podd.Add(pos);
                TrailOfDependent tr = new TrailOfDependent();
                tr.dv_id = (int)item.ID;
                tr.tendonvi = item.NAME;
                tr.sophienxetxu = db.TRAIL_CALENDAR.Where(tc => tc.DEPENDENT_UNITS_ID == item.ID).Count();
                trdd.Add(tr);
            }
            home.baivietdonvi = podd;
            home.lichxetxudonvi = trdd;
            //cau hoi tra loi
            List<AnswerHome> ah = new List<AnswerHome>();
            // Follows the same pattern as the pending posts: check for rows first, keep an empty
            // list when there are none.
            if (db.ANSWERs.Where(an => an.STATUS == 0).Count() > 0)
            {
                ah = db.ANSWERs.Where(an => an.STATUS == 0).Select(an => new AnswerHome { tennguoihoi = an.NAME, ngaygui = (DateTime)an.DATE_CREATE, noidungcauhoi = an.QUESTION }).ToList();
            }
            home.cauhoitrochaloi = ah;
            return View(home);
        }
        public ActionResult About()
        {
            List<STATISTICS_VISITOR> stv = db.STATISTICS_VISITOR.OrderBy(p => p.ID).ToList();
            return View(stv);
        }

        public ActionResult Contact()
        {
            List<PostOfDependent> pod = new List<PostOfDependent>();
            // Builds the same per-unit post counts as Index, one count query per unit.
            foreach (var item in db.DEPENDENT_UNITS.ToList())
            {
                PostOfDependent pos = new PostOfDependent();
                pos.tendonvi = item.NAME;
                pos.sobaiviet = db.POSTS.Where(po => po.DEPENDENT_UNITS_ID == item.ID).Count();
                pod.Add(pos);
            }
            return View(pod);
        }
        public PartialViewResult Profiles(int? up_id, int? edit_id)
        {
            // FirstOrDefault gives null when no profile has this id, and the partial then receives
            // a null model.
            USER_PROFILE up = db.USER_PROFILE.Where(p => p.ID == up_id).FirstOrDefault();
            ViewBag.Donvi = db.DEPENDENT_UNITS.OrderBy(p => p.ID).ToList();
            // TempData holds edit_id past this request, so it is still there for the view or the
            // following request.
            TempData["editpr"] = edit_id;
            return PartialView(up);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveUserprofile([Bind(Include = "ID, NAME ,ADDRESS ,EMAIL ,PHONE_NUMBER ,BIRTHDAY")]ModelNhanvien mUsp)
        {
            // Any exception from the lookups or the save is caught and reported as err, and an
            // uncommitted transaction rolls back when the using block disposes it.
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        // The posted ADDRESS is used as a unit key, and the unit's NAME is stored
                        // as the profile address; for example, posting ADDRESS 3 saves the name of
                        // unit 3.
                        DEPENDENT_UNITS du = db.DEPENDENT_UNITS.Find(mUsp.ADDRESS);
                        // Find gives null for an unknown id, and the assignment below then throws
                        // into the catch.
                        USER_PROFILE itemuserprofile = db.USER_PROFILE.Find(mUsp.ID);
                        itemuserprofile.NAME = mUsp.NAME;
                        itemuserprofile.ADDRESS = du.NAME;
                        itemuserprofile.EMAIL = mUsp.EMAIL;
                        itemuserprofile.PHONE_NUMBER = mUsp.PHONE_NUMBER;
                        itemuserprofile.BIRTHDAY = mUsp.BIRTHDAY;
                        db.SaveChanges();
                        transaction.Commit();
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

            return Redirect("/Home/Index");
        }

        public PartialViewResult ChangerPass()
        {
            return PartialView();
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SavePass([Bind(Include = "PASS_OLD, PASS_NEW, REPASS_NEW")]ChangePass ModelChangePass)
        {
            try
            {
                if (ModelState.IsValid)
                {
    
                    // The old password is checked before the new pair, so a wrong old password is
                    // reported as errpassnot even when the new entries also differ.
                    if (_user.PASSWORD != ModelChangePass.PASS_OLD)
                    {
                        TempData["msg"] = "errpassnot";
                        return Redirect("/Home/Index");
                    }
                    if (ModelChangePass.PASS_NEW != ModelChangePass.REPASS_NEW)
                    {
                        TempData["msg"] = "errpassdup";
                        return Redirect("/Home/Index");
                    }
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        // The user is reloaded by _user.ID so that the context tracks the row it
                        // saves; _user itself is left unchanged.
                        USER enobj = db.USERS.Find(_user.ID);
                        enobj.PASSWORD = ModelChangePass.PASS_NEW;
                        db.SaveChanges();
                        transaction.Commit();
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

            // Every path, whether success, validation failure or exception, ends in the same
            // redirect, and only TempData["msg"] tells them apart.
            return Redirect("/Home/Index");
        }
    }
}
