/*
 * One DEPENDENT_UNITS row with its name and district, and the POST, TRAIL_CALENDAR and USER rows
 * linked to it.
 */
namespace admin.elravel.gov.vn.Models
{
    using System.Collections.Generic;
    
    public class DEPENDENT_UNITS
    {
        /// <summary>
        /// New instances start with three empty sets, so linking children needs no null check.
        /// </summary>
        public DEPENDENT_UNITS()
        {
            this.POSTS = new HashSet<POST>();
            this.TRAIL_CALENDAR = new HashSet<TRAIL_CALENDAR>();
            this.USERS = new HashSet<USER>();
        }
    
        public long ID { get; set; }
        public string NAME { get; set; }
        public string DISTRICT { get; set; }
    
        public virtual ICollection<POST> POSTS { get; set; }
        public virtual ICollection<TRAIL_CALENDAR> TRAIL_CALENDAR { get; set; }
        public virtual ICollection<USER> USERS { get; set; }
    }
}
