/*
 * One NAME_LEVEL value and the TRAIL_CALENDAR rows that reference it.
 */
namespace admin.elravel.gov.vn.Models
{
    using System.Collections.Generic;
    
    public class LEVEL_TRIAL
    {
        /// <summary>
        /// The set starts empty rather than null on new instances.
        /// </summary>
        public LEVEL_TRIAL()
        {
            this.TRAIL_CALENDAR = new HashSet<TRAIL_CALENDAR>();
        }
    
        public long ID { get; set; }
        public string NAME_LEVEL { get; set; }
    
        public virtual ICollection<TRAIL_CALENDAR> TRAIL_CALENDAR { get; set; }
    }
}
