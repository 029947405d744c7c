/*
 * One menu entry with its name, icon class, link, STT order and footer flag, tied to a STATUS row.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class CONFIG_MENU
    {
        public long ID { get; set; }
        /// <summary>
        /// PARENT_ID is a plain value with no navigation property.
        /// </summary>
        public Nullable<int> PARENT_ID { get; set; }
        public string MENU_NAME { get; set; }
        public string ICON_CSS { get; set; }
        public string URL { get; set; }
        public Nullable<long> STATUS_ID { get; set; }
        public Nullable<int> STT { get; set; }
        public Nullable<int> DISPLAY_FOOTER { get; set; }
    
        public virtual STATUS STATUS { get; set; }
    }
}
