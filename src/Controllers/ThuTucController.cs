/*
 * Back-office MVC controller for administrative procedures (THU_TUC_HANH_CHINH): it lists them,
 * shows edit and view pages, saves create/update posts, and attaches documents. Index turns entity
 * rows into ThuTuc view models. ThayDoiThuTuc's form posts to LuuThuTuc, which inserts or updates
 * a row and rebuilds its public URL. ThemTaiLieu's form posts to LuuTaiLieu, which uploads new
 * files and links existing ones through MAP_THU_TUC_FILE. Both save actions report the outcome to
 * the next page through TempData["msg"], as "ok" or "err", and then redirect.
 */
using admin.elravel.gov.vn.Models;
using admin.elravel.gov.vn.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;

namespace admin.elravel.gov.vn.Controllers
{
    public class ThuTucController : BaseControllers
    {
        // GET: ThuTuc
        public ActionResult Index()
        {
            // Loads every procedure row into memory and copies each one into a ThuTuc view model,
            // so the view never receives the entity objects themselves.
            List<THU_TUC_HANH_CHINH> list = db.THU_TUC_HANH_CHINH.ToList();
            List<ThuTuc> danh_sach_thu_tuc = new List<ThuTuc>();
            list.ForEach(t =>
            {
                ThuTuc item = new ThuTuc();
                item.ID = t.ID;
                item.TEN_THU_TUC = t.TEN_THU_TUC;
                item.MA_THU_TUC = t.MA_THU_TUC;
                item.LINH_VUC_ID = t.LINH_VUC_ID;
                item.LOAI_TTHC = t.LOAI_TTHC;
                item.PHI_LE_PHI = t.PHI_LE_PHI;
                item.THANH_PHAN_HO_SO = t.THANH_PHAN_HO_SO;
                item.SO_BO_HO_SO = t.SO_BO_HO_SO;
                item.THOI_HAN_GIAI_QUYET = t.THOI_HAN_GIAI_QUYET;
                item.TRINH_TU_THUC_HIEN = t.TRINH_TU_THUC_HIEN;
                item.DOI_TUONG_THUC_HIEN = t.DOI_TUONG_THUC_HIEN;
                item.CO_QUAN_THUC_HIEN = t.CO_QUAN_THUC_HIEN;
                item.CO_QUAN_CONG_BO = t.CO_QUAN_CONG_BO;
                item.CACH_THUC_THUC_HIEN = t.CACH_THUC_THUC_HIEN;
                item.URL = t.URL;
                item.CAN_CU_PHAP_LY = t.CAN_CU_PHAP_LY;
                item.KET_QUA_THUC_HIEN = t.KET_QUA_THUC_HIEN;
                item.CO_QUAN_PHOI_HOP = t.CO_QUAN_PHOI_HOP;
                item.YEU_CAU_DIEU_KIEN = t.YEU_CAU_DIEU_KIEN;
                // Every row needs NGAY_TAO set, because .Value on a null date throws and that
                // exception is not caught here.
                item.NGAY_TAO = t.NGAY_TAO.Value;
                // Reads the CAP_THU_TUC and CATEGORy navigation properties of each row, so both
                // must be non-null for every row or the listing fails.
                item.CAP_THUC_HIEN = new CapThuTuc()
                {
                    ID = t.CAP_THU_TUC.ID,
                    TEN_CAP = t.CAP_THU_TUC.TEN_CAP
                };
                Category cat = new Category();
                // The category ID is cast to int to fit Category.ID.
                cat.ID = (int)t.CATEGORy.ID;
                cat.URL_TITLE = t.CATEGORy.URL_TITLE;
                cat.CAT_NAME = t.CATEGORy.CAT_NAME;
                item.LINH_VUC = cat;
                danh_sach_thu_tuc.Add(item);
            });
            return View(danh_sach_thu_tuc);
        }
        /// <summary>
        /// With an ID this action edits the matching row; without one it shows an empty entity,
        /// whose ID of 0 later makes LuuThuTuc insert a new row.
        /// </summary>
        public ActionResult ThayDoiThuTuc(int? thu_tuc_id)
        {
            // Fills the field dropdown with categories that have STATUS_ID 1 and CAT_LVL1 11,
            // sorted by STT, plus all levels from CAP_THU_TUC.
            ViewBag.Cat = db.CATEGORIES.Where(p => p.STATUS_ID == 1 && p.CAT_LVL1 == 11).OrderBy(p => p.STT).ToList();
            ViewBag.Cap_thu_tuc = db.CAP_THU_TUC.ToList();
            if (thu_tuc_id.HasValue)
            {
                // FirstOrDefault gives a null model when no row has this ID, so the view must cope
                // with null.
                THU_TUC_HANH_CHINH ttc = db.THU_TUC_HANH_CHINH.Where(t => t.ID == thu_tuc_id).FirstOrDefault();
                return View(ttc);
            }
            else
            {
                return View(new THU_TUC_HANH_CHINH());
            }
        }
        public ActionResult ThemTaiLieu(int? thu_tuc_id)
        {
            // Lists every existing file so the page can offer them for linking; LuuTaiLieu
            // receives the chosen one as TAI_LIEU_ID.
            ViewBag.DS_TAI_LIEU = db.FILE_THU_TUC.ToList();
            if (thu_tuc_id.HasValue)
            {
                THU_TUC_HANH_CHINH ttc = db.THU_TUC_HANH_CHINH.Where(t => t.ID == thu_tuc_id).FirstOrDefault();
                return View(ttc);
            }
            else
            {
                // A document can only be attached to a procedure that already exists, so a request
                // without an ID goes back to the list.
                return Redirect("/ThuTuc/Index");
            }
        }
        /// <summary>
        /// ValidateInput(false) lets the long text fields carry HTML markup without ASP.NET
        /// rejecting the request.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult LuuThuTuc(THU_TUC_HANH_CHINH nThuTuc)
        {
            var ttc = new THU_TUC_HANH_CHINH();
            try
            {
                // When the model is invalid nothing is saved and TempData["msg"] is not set, yet
                // the action still redirects to Index.
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        try
                        {
                            // An ID of 0 means the post came from the empty form, so a new row is
                            // inserted; any other ID updates the row with that ID.
                            if (nThuTuc.ID == 0)
                            {
                                //them moi
                                ttc.TEN_THU_TUC = nThuTuc.TEN_THU_TUC;
                                ttc.MA_THU_TUC = nThuTuc.MA_THU_TUC;
                                ttc.LOAI_TTHC = nThuTuc.LOAI_TTHC;
                                ttc.LINH_VUC_ID = nThuTuc.LINH_VUC_ID;

                                ttc.PHI_LE_PHI = nThuTuc.PHI_LE_PHI;
                                ttc.SO_BO_HO_SO = nThuTuc.SO_BO_HO_SO;
                                ttc.THANH_PHAN_HO_SO = nThuTuc.THANH_PHAN_HO_SO;
                                ttc.THOI_HAN_GIAI_QUYET = nThuTuc.THOI_HAN_GIAI_QUYET;
                                ttc.TRINH_TU_THUC_HIEN = nThuTuc.TRINH_TU_THUC_HIEN;
                                ttc.CACH_THUC_THUC_HIEN = nThuTuc.CACH_THUC_THUC_HIEN;
                                ttc.CAP_THUC_HIEN = nThuTuc.CAP_THUC_HIEN;
                                ttc.CO_QUAN_CONG_BO = nThuTuc.CO_QUAN_CONG_BO;
                                ttc.CO_QUAN_THUC_HIEN = nThuTuc.CO_QUAN_THUC_HIEN;
                                ttc.DOI_TUONG_THUC_HIEN = nThuTuc.DOI_TUONG_THUC_HIEN;
                                ttc.CAN_CU_PHAP_LY = nThuTuc.CAN_CU_PHAP_LY;
                                ttc.KET_QUA_THUC_HIEN = nThuTuc.KET_QUA_THUC_HIEN;
                                ttc.CO_QUAN_PHOI_HOP = nThuTuc.CO_QUAN_PHOI_HOP;
                                ttc.YEU_CAU_DIEU_KIEN = nThuTuc.YEU_CAU_DIEU_KIEN;
                                ttc.NGAY_TAO = DateTime.Now;

                                db.THU_TUC_HANH_CHINH.Add(ttc);
                                // The first save is needed so the database assigns the identity
                                // ID, which the URL is built from.
                                db.SaveChanges();
                                //update url
                                int ID_TTHC = ttc.ID;
                                var part1 = convert_utf8_to_ascii(nThuTuc.TEN_THU_TUC);
                                var part2 = ID_TTHC + ".html";
                                THU_TUC_HANH_CHINH ttc2 = db.THU_TUC_HANH_CHINH.Find(ID_TTHC);
                                // For example, if convert_utf8_to_ascii returns "abc" and the new
                                // ID is 42, URL becomes
                                // "/Danh-muc-thu-tuc-hanh-chinh/abc-42.html".
                                ttc2.URL = "/Danh-muc-thu-tuc-hanh-chinh/" + part1 + "-" + part2;
                                db.SaveChanges();

                                // Both SaveChanges calls run inside one transaction, so the row
                                // and its URL are committed together; if an exception skips
                                // Commit, disposing the transaction rolls back both saves.
                                transaction.Commit();
                                TempData["msg"] = "ok";
                            }
                            else
                            {
                                // Find returns null for an unknown ID; the following assignment
                                // then throws, and the inner catch reports "err".
                                ttc = db.THU_TUC_HANH_CHINH.Find(nThuTuc.ID);
                                ttc.TEN_THU_TUC = nThuTuc.TEN_THU_TUC;
                                ttc.MA_THU_TUC = nThuTuc.MA_THU_TUC;
                                ttc.LOAI_TTHC = nThuTuc.LOAI_TTHC;
                                ttc.LINH_VUC_ID = nThuTuc.LINH_VUC_ID;
                                ttc.PHI_LE_PHI = nThuTuc.PHI_LE_PHI;
                                ttc.SO_BO_HO_SO = nThuTuc.SO_BO_HO_SO;
                                ttc.THANH_PHAN_HO_SO = nThuTuc.THANH_PHAN_HO_SO;
                                ttc.THOI_HAN_GIAI_QUYET = nThuTuc.THOI_HAN_GIAI_QUYET;
                                ttc.TRINH_TU_THUC_HIEN = nThuTuc.TRINH_TU_THUC_HIEN;
                                ttc.CACH_THUC_THUC_HIEN = nThuTuc.CACH_THUC_THUC_HIEN;
                                ttc.CAP_THUC_HIEN = nThuTuc.CAP_THUC_HIEN;
                                ttc.CO_QUAN_CONG_BO = nThuTuc.CO_QUAN_CONG_BO;
                                ttc.CO_QUAN_THUC_HIEN = nThuTuc.CO_QUAN_THUC_HIEN;
                                ttc.DOI_TUONG_THUC_HIEN = nThuTuc.DOI_TUONG_THUC_HIEN;
                                ttc.CAN_CU_PHAP_LY = nThuTuc.CAN_CU_PHAP_LY;
                                ttc.KET_QUA_THUC_HIEN = nThuTuc.KET_QUA_THUC_HIEN;
                                ttc.CO_QUAN_PHOI_HOP = nThuTuc.CO_QUAN_PHOI_HOP;
                                ttc.YEU_CAU_DIEU_KIEN = nThuTuc.YEU_CAU_DIEU_KIEN;
                                //update url
                                var part1 = convert_utf8_to_ascii(nThuTuc.TEN_THU_TUC);
                                var part2 = nThuTuc.ID + ".html";
                                ttc.URL = "/Danh-muc-thu-tuc-hanh-chinh/" + part1 + "-" + part2;

                                db.SaveChanges();

                                transaction.Commit();
                                TempData["msg"] = "ok";
                            }
                        }
                        catch (Exception)
                        {
                            TempData["msg"] = "err";
                        }
                    }
                }
            }
            catch
            {
                TempData["msg"] = "err";
            }
            return Redirect("/ThuTuc/Index");
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        [ValidateInput(false)]
        public ActionResult LuuTaiLieu([Bind(Include = "ThuTucID, FileName, TAI_LIEU_ID")] FileThuTuc nfile, List<HttpPostedFileBase> uploadFile)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    using (var transaction = db.Database.BeginTransaction())
                    {
                        try
                        {
                            // Only the first list entry is checked for null. If uploadFile itself
                            // is null, indexing throws and the inner catch reports "err".
                            if (uploadFile[0] != null)
                            {
                                // Resolves the server's own host name once, so every file in this
                                // batch records the same address.
                                var hostName = Dns.GetHostName();
                                IPHostEntry hostInfo = Dns.GetHostEntry(hostName);
                                foreach (var file in uploadFile)
                                {
                                    // Each pass of the loop saves the file being iterated.
                                    String url_file_upload = UploadFile("uploadFile", "/uploadfile/thu_tuc_hanh_chinh/", file);
                                    FILE_THU_TUC file_tthcn = new FILE_THU_TUC();
                                    // All files in one post get the same display name, taken from
                                    // the FileName form field.
                                    file_tthcn.FILE_NAME = nfile.FileName;
                                    file_tthcn.URL_FILE = domain_upload_file_document + url_file_upload;
                                    file_tthcn.TYPE_FILE = file.ContentType;
                                    file_tthcn.FILE_SIZE = file.ContentLength;
                                    file_tthcn.DOWNLOAD_COUNT = 0;
                                    // Stores the first address that DNS resolution returns for the
                                    // server's host name, followed by the host name in
                                    // parentheses.
                                    file_tthcn.IP_ADDRESS = hostInfo.AddressList[0].ToString() + "(" + hostName + ")";

                                    db.FILE_THU_TUC.Add(file_tthcn);
                                    // The save is needed here so file_tthcn.ID is assigned before
                                    // the mapping row can point to it.
                                    db.SaveChanges();
                                    //luu file_thu_tuc
                                    MAP_THU_TUC_FILE map_ttc = new MAP_THU_TUC_FILE();
                                    map_ttc.FILE_THU_TUC_ID = file_tthcn.ID;
                                    map_ttc.THU_TUC_ID = nfile.ThuTucID;
                                    db.MAP_THU_TUC_FILE.Add(map_ttc);
                                    db.SaveChanges();
                                    TempData["msg"] = "ok";
                                }
                            }
                            // A nonzero TAI_LIEU_ID links a file that already exists to the
                            // procedure without uploading anything. Zero skips this step.
                            if (nfile.TAI_LIEU_ID != 0)
                            {
                                MAP_THU_TUC_FILE map_ttc = new MAP_THU_TUC_FILE();
                                map_ttc.FILE_THU_TUC_ID = nfile.TAI_LIEU_ID;
                                map_ttc.THU_TUC_ID = nfile.ThuTucID;
                                db.MAP_THU_TUC_FILE.Add(map_ttc);
                                db.SaveChanges();
                                TempData["msg"] = "ok";
                            }
                            // Commit covers every file row and mapping row saved above. If an
                            // exception occurs first, Commit is skipped and disposing the
                            // transaction rolls back all of them, even after an earlier "ok"
                            // message.
                            transaction.Commit();
                        }
                        catch (Exception)
                        {
                            TempData["msg"] = "err";
                        }
                    }
                }
            }
            catch
            {
                TempData["msg"] = "err";
            }
            // Goes back to the document page of the same procedure, so the user can keep attaching
            // files.
            return Redirect("/ThuTuc/ThemTaiLieu?thu_tuc_id=" + nfile.ThuTucID);
        }
        public ActionResult XemThuTuc(int? thu_tuc_id)
        {
            THU_TUC_HANH_CHINH ttc = db.THU_TUC_HANH_CHINH.Find(thu_tuc_id);
            // Passes the current user's role to the view through TempData, so the view can adjust
            // what it shows for that role.
            TempData["Role"] = _user.ROLE;
            return View(ttc);
        }
    }
}
