/*
 * Stores one comment on a post, with the sender's contact details, an attachment name and approval
 * fields; ID_POST and STATUS_ID pair with the POST and STATUS properties.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class COMMENT
    {
        public long ID { get; set; }
        /// <summary>
        /// PARENT_ID is a plain value with no navigation property, so any parent lookup must be
        /// done by query.
        /// </summary>
        public Nullable<int> PARENT_ID { get; set; }
        public Nullable<long> ID_POST { get; set; }
        public Nullable<long> ID_USER { get; set; }
        public string EMAIL { get; set; }
        public string PHONE { get; set; }
        public string IP_ADDRESS { get; set; }
        public string FILE_ATTACH { get; set; }
        public Nullable<System.DateTime> DATE_COMMENT { get; set; }
        public string ID_APPROVER { get; set; }
        public Nullable<System.DateTime> APPROVER_DATE { get; set; }
        public Nullable<long> STATUS_ID { get; set; }
        public string NAME { get; set; }
        public string CONTENT { get; set; }
    
        public virtual POST POST { get; set; }
        public virtual STATUS STATUS { get; set; }
    }
}
