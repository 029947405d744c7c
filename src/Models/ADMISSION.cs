/*
 * A row with a name, icon CSS class, URL, optional parent ID and status, related to any number of
 * USER_RIGHTS rows.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    using System.Collections.Generic;
    
    public class ADMISSION
    {
        public ADMISSION()
        {
            // Starts empty, so a new instance can take rights without a null check.
            this.USER_RIGHTS = new HashSet<USER_RIGHTS>();
        }
    
        public long ID { get; set; }
        public string NAME { get; set; }
        public string ICON_CSS { get; set; }
        public string URL { get; set; }
        public Nullable<long> PARENT_ID { get; set; }
        public Nullable<int> STATUS_ID { get; set; }
    
        public virtual ICollection<USER_RIGHTS> USER_RIGHTS { get; set; }
    }
}
