/*
 * One status code, name and info, together with the comments, menu entries, slides and videos that
 * reference it through their STATUS_ID.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    using System.Collections.Generic;
    
    public class STATUS
    {
        /// <summary>
        /// All four sets start empty on new instances. POST rows are not among them, since POST has
        /// no STATUS property.
        /// </summary>
        public STATUS()
        {
            this.COMMENTS = new HashSet<COMMENT>();
            this.CONFIG_MENU = new HashSet<CONFIG_MENU>();
            this.CONFIG_SLIDE = new HashSet<CONFIG_SLIDE>();
            this.CONFIG_VIDEO = new HashSet<CONFIG_VIDEO>();
        }
    
        public long ID { get; set; }
        public Nullable<int> CODE { get; set; }
        public string NAME { get; set; }
        public string INFO { get; set; }
    
        public virtual ICollection<COMMENT> COMMENTS { get; set; }
        public virtual ICollection<CONFIG_MENU> CONFIG_MENU { get; set; }
        public virtual ICollection<CONFIG_SLIDE> CONFIG_SLIDE { get; set; }
        public virtual ICollection<CONFIG_VIDEO> CONFIG_VIDEO { get; set; }
    }
}
