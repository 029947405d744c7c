/*
 * One THU_TUC_HANH_CHINH record made of mostly free-text fields, plus dates, a URL and three
 * links: CAP_THU_TUC, CATEGORy and the files reached through MAP_THU_TUC_FILE rows. Its int ID is
 * what MAP_THU_TUC_FILE.THU_TUC_ID stores, so file links are added as join rows rather than on
 * this class.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    using System.Collections.Generic;
    
    public class THU_TUC_HANH_CHINH
    {
        /// <summary>
        /// MAP_THU_TUC_FILE starts as an empty set on new instances.
        /// </summary>
        public THU_TUC_HANH_CHINH()
        {
            this.MAP_THU_TUC_FILE = new HashSet<MAP_THU_TUC_FILE>();
        }
    
        public int ID { get; set; }
        public string TEN_THU_TUC { get; set; }
        public string MA_THU_TUC { get; set; }
        public string CO_QUAN_CONG_BO { get; set; }
        public Nullable<int> CAP_THUC_HIEN { get; set; }
        public string LOAI_TTHC { get; set; }
        /// <summary>
        /// LINH_VUC_ID is a non-nullable long, so it is 0 on a new instance until set.
        /// </summary>
        public long LINH_VUC_ID { get; set; }
        public string TRINH_TU_THUC_HIEN { get; set; }
        public string CACH_THUC_THUC_HIEN { get; set; }
        public string THANH_PHAN_HO_SO { get; set; }
        public string SO_BO_HO_SO { get; set; }
        public string PHI_LE_PHI { get; set; }
        public string THOI_HAN_GIAI_QUYET { get; set; }
        public string DOI_TUONG_THUC_HIEN { get; set; }
        public string CO_QUAN_THUC_HIEN { get; set; }
        public Nullable<System.DateTime> NGAY_TAO { get; set; }
        public Nullable<System.DateTime> NGAY_SUA { get; set; }
        public string URL { get; set; }
        public string CAN_CU_PHAP_LY { get; set; }
        public string KET_QUA_THUC_HIEN { get; set; }
        public string CO_QUAN_PHOI_HOP { get; set; }
        public string YEU_CAU_DIEU_KIEN { get; set; }
    
        public virtual CAP_THU_TUC CAP_THU_TUC { get; set; }
        public virtual CATEGORy CATEGORy { get; set; }
        public virtual ICollection<MAP_THU_TUC_FILE> MAP_THU_TUC_FILE { get; set; }
    }
}
