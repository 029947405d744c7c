/*
 * Row linking a USER through USERS_ID to an ADMISSION through ADMINSSION_ID; both keys are
 * nullable.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class USER_RIGHTS
    {
        public long ID { get; set; }
        public Nullable<long> ADMINSSION_ID { get; set; }
        public Nullable<long> USERS_ID { get; set; }
        public Nullable<int> ACTIVER { get; set; }
    
        public virtual ADMISSION ADMISSION { get; set; }
        public virtual USER USER { get; set; }
    }
}
