/*
 * Manages configured links, each with a name, type, target URL, thumbnail image URL and active
 * flag. Index lists all links by ID, and ChagerLink renders the edit partial for an existing link
 * or a blank one. SaveLink inserts or updates a link, storing an uploaded thumbnail under the
 * images_post path when one is sent. UpdateStatus flips a link's active flag. Both post actions
 * record "ok" or "err" in TempData "msg" and always redirect to Index.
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
    public class LinkLienketController : BaseControllers
    {
        public ActionResult Index()
        {
            var list = db.LINK_CONFIG.OrderBy(p => p.ID).ToList();
            return View(list);
        }
        /// <summary>
        /// A null or 0 link_id gives a blank LINK_CONFIG. An ID with no matching row hands the
        /// partial a null model.
        /// </summary>
        public PartialViewResult ChagerLink(int? link_id)
        {
            if (link_id != 0 && link_id != null)
            {
                var link = db.LINK_CONFIG.Where(p => p.ID == link_id).FirstOrDefault();
                return PartialView(link);
            }
            else
            {
                return PartialView(new LINK_CONFIG());
            }
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveLink([Bind(Include = "ID, LINK_NAME, TYPE, URL")] Link_Lienket ModelLink)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        if (ModelLink.ID == 0)
                        {
                            var lkn = new LINK_CONFIG();
                            lkn.LINK_NAME = ModelLink.LINK_NAME;
                            lkn.TYPE = ModelLink.TYPE;

                            // The upload reads the posted file field "IMG_THUMS" and returns a
                            // path under the images folder, or null when no file is uploaded or its
                            // extension is one that the server runs as code.
                            string IMG_THUMS = UploadFile("IMG_THUMS", "/images_post/img_link/");
                            if (IMG_THUMS != null)
                            {
                                // The stored image URL is domain_upload_file followed by the path
                                // that the upload returns.
                                lkn.URL_IMG = domain_upload_file + IMG_THUMS;
                            }
                            else
                            {
                                // A new link posted without an accepted file gets the default
                                // image under the same prefix, so URL_IMG is always set on insert.
                                lkn.URL_IMG = domain_upload_file + "/default/Gioithieu.png";
                            }
                            lkn.ACTIVE = true;
                            lkn.URL = ModelLink.URL;
                            db.LINK_CONFIG.Add(lkn);
                            db.SaveChanges();
                        }
                        else
                        {
                            var lkn = db.LINK_CONFIG.Where(p => p.ID == ModelLink.ID).FirstOrDefault();
                            lkn.LINK_NAME = ModelLink.LINK_NAME;
                            lkn.TYPE = ModelLink.TYPE;

                            string IMG_THUMS = UploadFile("IMG_THUMS", "/images_post/img_link/");
                            // On update, a missing or rejected upload keeps the existing URL_IMG.
                            // Only an accepted new file replaces it.
                            if (IMG_THUMS != null)
                            {
                                lkn.URL_IMG = domain_upload_file + IMG_THUMS;
                            }
                            // Saving an edit sets the link active again, even if UpdateStatus had
                            // turned it off.
                            lkn.ACTIVE = true;
                            lkn.URL = ModelLink.URL;
                            db.SaveChanges();
                        }
                        // The message is set before Commit. If Commit throws, the catch block
                        // overwrites it with "err".
                        TempData["msg"] = "ok";
                        transaction.Commit();
                    }
                }
                else
                {
                    TempData["msg"] = "err";
                }
            }
            catch (Exception e)
            {
                TempData["msg"] = "err";
            }


            return Redirect("/LinkLienket/Index");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateStatus(int? link_id)
        {
            // Only a null ID is turned away. The toggle sets ACTIVE to false when it is true, and
            // to true for any other value.
            if (link_id != null)
            {
                using (var transaction = db.Database.BeginTransaction())
                {
                    var lkn = db.LINK_CONFIG.Where(p => p.ID == link_id).FirstOrDefault();
                    if (lkn.ACTIVE == true)
                    {
                        lkn.ACTIVE = false;
                    }else
                    {
                        lkn.ACTIVE = true;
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

            // Both branches end on the Index page.
            return Redirect("/LinkLienket/Index");
        }
    }
}
