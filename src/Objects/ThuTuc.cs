/*
 * A flat record of an int ID, many string fields, a long LINH_VUC_ID, a non-nullable NGAY_TAO and
 * two embedded objects, CapThuTuc and Category.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class ThuTuc
    {
        public int ID { get; set; }
        public string TEN_THU_TUC { get; set; }
        public string MA_THU_TUC { get; set; }
        /// <summary>
        /// Separate from LINH_VUC, whose ID is an int; nothing here keeps the two equal.
        /// </summary>
        public long LINH_VUC_ID { get; set; }
        public string LOAI_TTHC { get; set; }
        public string PHI_LE_PHI { get; set; }
        public string THANH_PHAN_HO_SO { get; set; }
        public string SO_BO_HO_SO { get; set; }
        public string THOI_HAN_GIAI_QUYET { get; set; }
        public string TRINH_TU_THUC_HIEN { get; set; }
        public string DOI_TUONG_THUC_HIEN { get; set; }
        public string CO_QUAN_THUC_HIEN { get; set; }
        public string CO_QUAN_CONG_BO { get; set; }
        public string CACH_THUC_THUC_HIEN { get; set; }
        public string URL { get; set; }
        public string CAN_CU_PHAP_LY { get; set; }
        public string KET_QUA_THUC_HIEN { get; set; }
        public string CO_QUAN_PHOI_HOP { get; set; }
        public string YEU_CAU_DIEU_KIEN { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime NGAY_TAO { get; set; }
        /// <summary>
        /// Both object members start null until assigned.
        /// </summary>
        public CapThuTuc CAP_THUC_HIEN { get; set; }
        public Category LINH_VUC { get; set; }
    }
}
