/*
 * Manages documents grouped by DOCUMENT_TYPE. Each document is paired with one uploaded file,
 * stored as a FILE_ATTACH row with KEY 2 and ID_POST equal to the document ID. Index lists the
 * types, ViewDocument lists one type's documents, ChangerTaiLieu prepares the edit form,
 * SaveDocument creates or updates a document together with its file, and UpdateStatus flips
 * ACTIVE. Files go through UploadFile from BaseControllers into a folder per type. The stored URL
 * is domain_upload_file_document followed by that path with its /uploadfile/ prefix cut to /.
 */
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace admin.elravel.gov.vn.Controllers
{
    public class TailieuController : BaseControllers
    {
        public ActionResult Index()
        {
            var model = db.DOCUMENT_TYPE.OrderBy(p=>p.ID).ToList();
            return View(model);
        }
        /// <summary>
        /// With dc_id, loads the document and its KEY 2 attachment, falling back to an empty
        /// FILE_ATTACH so ViewBag.File is never null. Without dc_id, passes the chosen type in
        /// ViewBag.Document_Type and a blank DOCUMENT for a new entry.
        /// </summary>
        public ActionResult ChangerTaiLieu(int? dc_tp_id, int? dc_id)
        {
            if(dc_id != null)
            {
                DOCUMENT model = db.DOCUMENTS.Where(d => d.ID == dc_id).FirstOrDefault();
                FILE_ATTACH file = db.FILE_ATTACH.Where(f => f.ID_POST == dc_id && f.KEY==2).FirstOrDefault();
                if (file != null)
                {
                    ViewBag.File = file;
                }
                else
                {
                    ViewBag.File = new FILE_ATTACH();
                }
                return View(model);
            }
            else
            {
                ViewBag.Document_Type = db.DOCUMENT_TYPE.Where(p=>p.ID==dc_tp_id).FirstOrDefault();
                ViewBag.File = new FILE_ATTACH();
                return View(new DOCUMENT());
            }
        }

        /// <summary>
        /// Bind keeps only ID, NAME, DOCUMENT_TYPE_ID and DESCRIPTION, and the file is read from
        /// Request.Files["FILE_ATTACH"]. ID 0 creates and any other ID updates. When model state is
        /// invalid, the action falls through to the Index redirect without setting msg.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SaveDocument([Bind(Include = "ID, NAME, DOCUMENT_TYPE_ID, DESCRIPTION")] ModelDocument ModelDocument)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    using (var tra = db.Database.BeginTransaction())
                    {
                        if (ModelDocument.ID == 0)
                        {
                            // A new document requires a file. A null upload result sets msg
                            // "errfile" before any row is written, and the uncommitted transaction
                            // is discarded on dispose.
                            string file_urlUL = UploadFile("FILE_ATTACH", "/uploadfile/DC" + ModelDocument.DOCUMENT_TYPE_ID);
                            if (file_urlUL != null)
                            {
                                DOCUMENT dc = new DOCUMENT();
                                dc.NAME = ModelDocument.NAME;
                                dc.DOCUMENT_TYPE_ID = ModelDocument.DOCUMENT_TYPE_ID;
                                dc.DESCRIPTION = ModelDocument.DESCRIPTION;
                                dc.DATE_CREATE = DateTime.Now;
                                dc.ACTIVE = true;
                                db.DOCUMENTS.Add(dc);
                                // SaveChanges runs before the attachment is built so that dc.ID
                                // holds the stored key, which is used as ID_POST.
                                db.SaveChanges();

                                FILE_ATTACH fileUL = new FILE_ATTACH();
                                fileUL.ID_POST = dc.ID;
                                fileUL.KEY = 2;
                                fileUL.FILE_NAME = Request.Files["FILE_ATTACH"].FileName;
                                // If UploadFile returns /uploadfile/DC3/a.pdf, the stored URL
                                // becomes domain_upload_file_document followed by /DC3/a.pdf.
                                fileUL.URL_FILE =domain_upload_file_document+ file_urlUL.Replace("/uploadfile/", "/");
                                fileUL.TYPE_FILE = Request.Files["FILE_ATTACH"].ContentType;
                                fileUL.FILE_SIZE = Request.Files["FILE_ATTACH"].ContentLength;
                                fileUL.DOWNLOAD_COUNT = 0;
                                db.FILE_ATTACH.Add(fileUL);
                                db.SaveChanges();

                                tra.Commit();
                                TempData["msg"] = "ok";
                                return Redirect("/Tailieu/ViewDocument?dc_tp_id=" + ModelDocument.DOCUMENT_TYPE_ID);
                            }
                            else
                            {
                                TempData["msg"] = "errfile";
                                return Redirect("/Tailieu/Index");
                            }

                        }
                        else
                        {
                            // On update, the document fields are saved first. The file is replaced
                            // only when a new upload yields a path; otherwise the existing
                            // attachment stays as it is.
                            var dc = db.DOCUMENTS.Find(ModelDocument.ID);
                            dc.NAME = ModelDocument.NAME;
                            dc.DOCUMENT_TYPE_ID = ModelDocument.DOCUMENT_TYPE_ID;
                            dc.DESCRIPTION = ModelDocument.DESCRIPTION;
                            db.SaveChanges();

                            string file_urlUL = UploadFile("FILE_ATTACH", "/uploadfile/DC" + ModelDocument.DOCUMENT_TYPE_ID);
                            if (file_urlUL != null)
                            {
                                // The existing KEY 2 attachment row is overwritten in place, and
                                // its DOWNLOAD_COUNT and ID_POST keep their values.
                                var fileUL = db.FILE_ATTACH.Where(p => p.ID_POST == ModelDocument.ID && p.KEY==2).FirstOrDefault();
                                fileUL.FILE_NAME = Request.Files["FILE_ATTACH"].FileName;
                                fileUL.URL_FILE = domain_upload_file_document + file_urlUL.Replace("/uploadfile/", "/");
                                fileUL.TYPE_FILE = Request.Files["FILE_ATTACH"].ContentType;
                                fileUL.FILE_SIZE = Request.Files["FILE_ATTACH"].ContentLength;
                                db.SaveChanges();
                            }
                            
                            tra.Commit();
                            TempData["msg"] = "ok";
                            return Redirect("/Tailieu/ViewDocument?dc_tp_id=" + ModelDocument.DOCUMENT_TYPE_ID);
                        }


                    }
                }
            }
            catch
            {
                // Any exception, including one thrown during upload, reports "err" and returns to
                // Index. When Commit was not reached, disposing the transaction rolls back the
                // partial writes.
                TempData["msg"] = "err";
            }
            return Redirect("/Tailieu/Index");
        }

        /// <summary>
        /// Lists the documents of one type ordered by ID, with the matching type row passed in
        /// ViewBag.DocumentType.
        /// </summary>
        public ActionResult ViewDocument(int? dc_tp_id)
        {
            var model = db.DOCUMENTS.Where(d => d.DOCUMENT_TYPE_ID == dc_tp_id).OrderBy(d => d.ID).ToList();
            ViewBag.DocumentType= db.DOCUMENT_TYPE.Where(d => d.ID == dc_tp_id).FirstOrDefault();
            return View(model);
        }

        /// <summary>
        /// Flips ACTIVE: true becomes false, and false or null becomes true. It then redirects to
        /// the document list for that document's own type.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult UpdateStatus(int? dc_id)
        {
            using(var tra = db.Database.BeginTransaction())
            {
                var dc = db.DOCUMENTS.Find(dc_id);
                if(dc.ACTIVE==true)
                {
                    dc.ACTIVE = false;
                }
                else
                {
                    dc.ACTIVE = true;
                }
                db.SaveChanges();
                tra.Commit();
                TempData["msg"] = "ok";
                return Redirect("/Tailieu/ViewDocument?dc_tp_id=" + dc.DOCUMENT_TYPE_ID);

            }
        }
    }
}
