/*
 * Stores one category row together with the posts and THU_TUC_HANH_CHINH records that point to it.
 * POST links back through CATEGORY_ID and its CATEGORy property, while THU_TUC_HANH_CHINH links
 * back only through its CATEGORy property.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    using System.Collections.Generic;
    
    public class CATEGORy
    {
        /// <summary>
        /// New instances start with empty child sets, so children can be added without a null
        /// check.
        /// </summary>
        public CATEGORy()
        {
            this.POSTS = new HashSet<POST>();
            this.THU_TUC_HANH_CHINH = new HashSet<THU_TUC_HANH_CHINH>();
        }
    
        public long ID { get; set; }
        public Nullable<long> MENU_ID { get; set; }
        public string CAT_NUMBER { get; set; }
        public string CAT_NAME { get; set; }
        public Nullable<int> CAT_TYPE { get; set; }
        public string DESCRTIPTION { get; set; }
        public Nullable<int> CAT_LVL1 { get; set; }
        public string URL_TITLE { get; set; }
        public string ICON_CSS { get; set; }
        public Nullable<int> STATUS_ID { get; set; }
        public Nullable<int> STT { get; set; }
        public Nullable<int> DISPLAY_HOME { get; set; }
    
        public virtual ICollection<POST> POSTS { get; set; }
        public virtual ICollection<THU_TUC_HANH_CHINH> THU_TUC_HANH_CHINH { get; set; }
    }
}
