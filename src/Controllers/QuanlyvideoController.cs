/*
 * Manages CONFIG_VIDEO rows: Index lists them by ID, ChangerVideo renders a blank or filled form
 * partial, and the three POST actions save, toggle status and delete, then redirect to the index
 * with TempData "msg" set to "ok" or "err". Status uses two codes, 12 and 13. UpstatusVideo sets
 * one row to 12 on each call. Every write runs on db from BaseControllers inside an explicit
 * transaction that is committed after SaveChanges.
 */
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace admin.elravel.gov.vn.Controllers
{
    public class QuanlyvideoController : BaseControllers
    {
        // GET: Quanlyvideo
        public ActionResult Index()
        {
            var model = db.CONFIG_VIDEO.OrderBy(p => p.ID).ToList();
            return View(model);
        }
        /// <summary>
        /// A null vd_id yields an empty CONFIG_VIDEO with ID 0, so the same partial serves both
        /// adding and editing, and SaveVideo branches on that ID.
        /// </summary>
        public PartialViewResult ChangerVideo(int? vd_id)
        {
            if (vd_id != null)
            {
                CONFIG_VIDEO model = db.CONFIG_VIDEO.Where(v => v.ID == vd_id).FirstOrDefault();
                return PartialView(model);
            }
            else
            {
                return PartialView(new CONFIG_VIDEO());
            }

        }

        /// <summary>
        /// Bind limits the posted fields to ID, URL_VIDEO, HEADING and CONTENT. ID 0 inserts and
        /// any other ID updates. Any exception is swallowed into msg "err", and an uncommitted
        /// transaction is rolled back when disposed.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveVideo([Bind(Include = "ID, URL_VIDEO, HEADING, CONTENT")] Config_Video ModelVideo)
        {
            try
            {
                if (ModelState.IsValid)
                {

                    using (var tra = db.Database.BeginTransaction())
                    {

                        if (ModelVideo.ID == 0)
                        {
                            // STT is one past the current maximum: if the largest STT is 4, the
                            // new row gets 5. When the table is empty or every STT is null, Max
                            // gives null, so ?? 0 makes it 1. New rows start at status 13.
                            CONFIG_VIDEO NewVideo = new CONFIG_VIDEO
                            {
                                URL_VIDEO = ModelVideo.URL_VIDEO,
                                HEADING = ModelVideo.HEADING,
                                CONTENT = ModelVideo.CONTENT,
                                STT = (db.CONFIG_VIDEO.Max(p => p.STT) ?? 0) + 1,
                                STATUS_ID = 13
                            };
                            db.CONFIG_VIDEO.Add(NewVideo);
                            db.SaveChanges();
                            tra.Commit();
                        }
                        else
                        {
                            // Only the three content fields change, and STT and STATUS_ID keep
                            // their values.
                            var model = db.CONFIG_VIDEO.Find(ModelVideo.ID);
                            model.URL_VIDEO = ModelVideo.URL_VIDEO;
                            model.HEADING = ModelVideo.HEADING;
                            model.CONTENT = ModelVideo.CONTENT;
                            db.SaveChanges();
                            tra.Commit();
                        }
                    }

                    TempData["msg"] = "ok";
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

            return Redirect("/Quanlyvideo/Index");
        }

        /// <summary>
        /// A vd_id of null or 0 is refused with msg "err" and nothing is written.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpstatusVideo(int? vd_id)
        {
            if (vd_id != null && vd_id != 0)
            {
                using (var tr = db.Database.BeginTransaction())
                {
                    var model = db.CONFIG_VIDEO.Find(vd_id);
                    // If the chosen row already has 12, it drops to 13 and the lowest-ID row takes
                    // 12 instead. For rows 1, 2 and 3 with row 2 at 12, toggling row 2 leaves row
                    // 1 at 12. If the chosen row is itself the lowest ID, it ends back at 12.
                    if (model.STATUS_ID == 12)
                    {
                        model.STATUS_ID = 13;
                        db.SaveChanges();

                        var firstVideo = db.CONFIG_VIDEO.OrderBy(p => p.ID).FirstOrDefault();
                        firstVideo.STATUS_ID = 12;
                        db.SaveChanges();
                    }
                    else
                    {
                        // Otherwise every row is reset to 13, saving once per row, and then only
                        // the chosen row is set to 12. Because this all happens in one
                        // transaction, an exception before Commit leaves none of the resets in
                        // place.
                        db.CONFIG_VIDEO.ToList().ForEach(p =>
                        {
                            p.STATUS_ID = 13;
                            db.SaveChanges();
                        });
                        model.STATUS_ID = 12;
                        db.SaveChanges();
                    }

                    tr.Commit();
                }
                TempData["msg"] = "ok";
            }
            else
            {
                TempData["msg"] = "err";
            }
            return Redirect("/Quanlyvideo/Index");
        }

        /// <summary>
        /// Removes the row with that ID. STT and STATUS_ID of the remaining rows are left
        /// unchanged.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteVideo(int? vd_id)
        {
            if (vd_id != null && vd_id != 0)
            {
                using (var tr = db.Database.BeginTransaction())
                {
                    db.CONFIG_VIDEO.Remove(db.CONFIG_VIDEO.Find(vd_id));
                    db.SaveChanges();
                    tr.Commit();
                    TempData["msg"] = "ok";
                }
            }
            else
            {
                TempData["msg"] = "err";
            }
            return Redirect("/Quanlyvideo/Index");
        }
    }
}
