/*
 * Entity for a login account, read from the USERS set during sign-in by USERNAME, PASSWORD and
 * ACTIVE. Token rows refer back to its ID. The constructor gives every collection navigation an
 * empty HashSet, so related rows can be added without null checks. DEPENDENT_UNITS is the single
 * parent reference, keyed by DEPENDENT_UNITS_ID.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    using System.Collections.Generic;
    
    public class USER
    {
        public USER()
        {
            this.TRAIL_CALENDAR = new HashSet<TRAIL_CALENDAR>();
            this.USER_PROFILE = new HashSet<USER_PROFILE>();
            this.USER_RIGHTS = new HashSet<USER_RIGHTS>();
            this.USER_TOKEN = new HashSet<USER_TOKEN>();
        }
    
        public long ID { get; set; }
        public string USER_NUMBER { get; set; }
        public string USERNAME { get; set; }
        public string PASSWORD { get; set; }
        /// <summary>
        /// Login accepts only the value 1; null or any other value fails the match.
        /// </summary>
        public Nullable<int> ACTIVE { get; set; }
        public string EMAIL { get; set; }
        public Nullable<int> ACTIVE_TOKEN { get; set; }
        public Nullable<int> PRIVILEGE_GROUP_ID { get; set; }
        public Nullable<int> ROLE { get; set; }
        public Nullable<int> REQUIRED_CHANGE_PASSWORD { get; set; }
        public Nullable<long> PARENT_ID { get; set; }
        public Nullable<int> USER_TYPE { get; set; }
        public string FULLNAME { get; set; }
        public Nullable<long> DEPENDENT_UNITS_ID { get; set; }
    
        public virtual DEPENDENT_UNITS DEPENDENT_UNITS { get; set; }
        public virtual ICollection<TRAIL_CALENDAR> TRAIL_CALENDAR { get; set; }
        public virtual ICollection<USER_PROFILE> USER_PROFILE { get; set; }
        public virtual ICollection<USER_RIGHTS> USER_RIGHTS { get; set; }
        public virtual ICollection<USER_TOKEN> USER_TOKEN { get; set; }
    }
}
