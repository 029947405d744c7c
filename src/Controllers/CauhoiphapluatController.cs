/*
 * Runs the admin screens for question-and-answer records through the inherited db context: Index
 * lists records, ChangerAnw fills the edit form, and SaveAnswer, UpstatusAnw and DeleteAnw write
 * changes. Each write runs inside its own database transaction. Afterwards it sets TempData["msg"]
 * to "ok" or "err" and redirects back to Index, which shows the message. STATUS only ever takes
 * the values 0 or 1 here, and Index can filter on it.
 */
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.Mvc;

namespace admin.elravel.gov.vn.Controllers
{
    public class CauhoiphapluatController : BaseControllers
    {
        // GET: Cauhoiphapluat
        public ActionResult Index(int? st_id)
        {
            List<ANSWER> list = new List<ANSWER>();
            // Only whether st_id is present matters, not its value, so st_id=5 and st_id=0 both
            // give the same list of STATUS 0 records, oldest first.
            if(st_id != null)
            {
                list = db.ANSWERs.Where(a=>a.STATUS == 0).OrderBy(a=>a.DATE_CREATE).ToList();
            }
            else
            {
                list = db.ANSWERs.OrderBy(a=>a.DATE_CREATE).ToList();
            }
            
            return View(list);
        }

        public PartialViewResult ChangerAnw(int? anw_id)
        {
            // The partial view gets the answer types, ordered by ID, alongside the record.
            ViewBag.AnswerType = db.ANSWER_TYPE.OrderBy(a => a.ID).ToList();
            if (anw_id != null)
            {
                ANSWER model = db.ANSWERs.Where(a => a.ID == anw_id).FirstOrDefault();
                return PartialView(model);
            }
            else
            {
                // A blank ANSWER has ID 0, which makes SaveAnswer insert a new row instead of
                // updating one.
                return PartialView(new ANSWER());
            }
        }

        /// <summary>
        /// ValidateInput(false) stops request validation from rejecting posted HTML, since RESPOND
        /// carries editor markup.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken, ValidateInput(false)]
        public ActionResult SaveAnswer([Bind(Include = "ID, NAME, ADDRESS, PHONE, EMAIL, QUESTION, ANSWER_TYPE_ID, RESPOND")] Answer ModelAnswer)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        // ID 0 means the form came from a blank record, so a new row is inserted
                        // with DATE_CREATE set to now; updates keep the stored DATE_CREATE.
                        if (ModelAnswer.ID == 0)
                        {
                            ANSWER model = new ANSWER();
                            model.NAME = ModelAnswer.NAME;
                            model.ADDRESS = ModelAnswer.ADDRESS;
                            model.PHONE = ModelAnswer.PHONE;
                            model.EMAIL = ModelAnswer.EMAIL;
                            model.QUESTION = ModelAnswer.QUESTION;
                            // Saving sets STATUS to 1 in both branches, so a saved record drops
                            // out of the STATUS 0 list that Index shows when st_id is given.
                            model.STATUS = 1;
                            model.DATE_CREATE = DateTime.Now;
                            model.ANSWER_TYPE_ID = ModelAnswer.ANSWER_TYPE_ID;
                            // This removes empty editor paragraphs. A null RESPOND makes Replace
                            // throw, which the catch below turns into "err".
                            model.RESPOND = ModelAnswer.RESPOND.Replace("<p>&nbsp;</p>", "");
                            db.ANSWERs.Add(model);
                            db.SaveChanges();
                            // Without Commit, disposing the transaction at the end of the using
                            // block would roll back the insert.
                            transaction.Commit();
                            TempData["msg"] = "ok";
                        }
                        else
                        {
                            // Find returns null for an unknown ID, so the next assignment throws
                            // and the catch reports "err".
                            ANSWER model = db.ANSWERs.Find(ModelAnswer.ID);
                            model.NAME = ModelAnswer.NAME;
                            model.ADDRESS = ModelAnswer.ADDRESS;
                            model.PHONE = ModelAnswer.PHONE;
                            model.EMAIL = ModelAnswer.EMAIL;
                            model.STATUS = 1;
                            model.QUESTION = ModelAnswer.QUESTION;
                            model.ANSWER_TYPE_ID = ModelAnswer.ANSWER_TYPE_ID;
                            model.RESPOND = ModelAnswer.RESPOND.Replace("<p>&nbsp;</p>", "");
                            db.SaveChanges();
                            transaction.Commit();
                            TempData["msg"] = "ok";
                        }

                    }
                }
                else
                {
                    TempData["msg"] = "err";
                }
            }
            catch (Exception)
            {
                TempData["msg"] = "err";
            }

            return Redirect("/Cauhoiphapluat/Index");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult UpstatusAnw(int? anw_id)
        {
            // Both a missing id and 0 are rejected without touching the database.
            if (anw_id != 0 && anw_id != null)
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    ANSWER model = db.ANSWERs.Find(anw_id);
                    // Toggles the status: 1 becomes 0, and any other value, such as 0 or 2,
                    // becomes 1.
                    if (model.STATUS == 1)
                    {
                        model.STATUS = 0;
                    }
                    else
                    {
                        model.STATUS = 1;
                    }

                    db.SaveChanges();
                    transaction.Commit();
                    TempData["msg"] = "ok";
                }
            }
            else
            {
                TempData["msg"] = "err";
            }

            return Redirect("/Cauhoiphapluat/Index");
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult DeleteAnw(int? anw_id)
        {
            if (anw_id != 0 && anw_id != null)
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    // An unknown id gives Find a null result. This method has no catch, so any
                    // exception from Remove or SaveChanges escapes the action.
                    db.ANSWERs.Remove(db.ANSWERs.Find(anw_id));
                    db.SaveChanges();
                    transaction.Commit();
                }

                // "ok" is set only after the using block has committed and disposed the
                // transaction.
                TempData["msg"] = "ok";
            }
            else
            {
                TempData["msg"] = "err";
            }

            return Redirect("/Cauhoiphapluat/Index");
        }
    }
}
