/*
 * One TRAIL_CALENDAR entry with case name, address, date and time, active flag and creation date,
 * linked to a DEPENDENT_UNITS row, a LEVEL_TRIAL and a USER.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class TRAIL_CALENDAR
    {
        public long ID { get; set; }
        public string CASE_NAME { get; set; }
        /// <summary>
        /// All three link keys are nullable, so any of DEPENDENT_UNITS, LEVEL_TRIAL and USER may be
        /// null.
        /// </summary>
        public Nullable<long> TRIAL_LEVEL_ID { get; set; }
        public Nullable<long> DEPENDENT_UNITS_ID { get; set; }
        public string ADDRESS { get; set; }
        public Nullable<System.DateTime> DATE_TIME { get; set; }
        public Nullable<bool> ACTIVE { get; set; }
        public Nullable<System.DateTime> DATE_CREATE { get; set; }
        public Nullable<long> USERS_ID { get; set; }
    
        public virtual DEPENDENT_UNITS DEPENDENT_UNITS { get; set; }
        public virtual LEVEL_TRIAL LEVEL_TRIAL { get; set; }
        public virtual USER USER { get; set; }
    }
}
