/*
 * Entity holding a user's personal and contact details, linked to USER through the nullable
 * USER_ID. It also stores an OTP_TOKEN with its EXPIRED_TOKEN time. DATE_REGISTER is kept as a
 * string, not a date.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class USER_PROFILE
    {
        public long ID { get; set; }
        public Nullable<long> USER_ID { get; set; }
        public string NAME { get; set; }
        public string ADDRESS { get; set; }
        public string EMAIL { get; set; }
        public string PHONE_NUMBER { get; set; }
        public Nullable<System.DateTime> BIRTHDAY { get; set; }
        public string CMTND { get; set; }
        public string PHONENUMBER { get; set; }
        public string OTP_TOKEN { get; set; }
        public Nullable<System.DateTime> EXPIRED_TOKEN { get; set; }
        public string IDENTIFIER { get; set; }
        public string DATE_REGISTER { get; set; }
        public string METHOD_SEND_OTP { get; set; }
        public string CUSTOMER_PASSWORD { get; set; }
    
        public virtual USER USER { get; set; }
    }
}
