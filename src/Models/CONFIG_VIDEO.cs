/*
 * One video entry with its link, heading, text, order and SERVER_FILE field; STATUS_ID is
 * nullable, so STATUS may be null.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class CONFIG_VIDEO
    {
        public long ID { get; set; }
        public string URL_VIDEO { get; set; }
        public string HEADING { get; set; }
        public string CONTENT { get; set; }
        public Nullable<int> STT { get; set; }
        public Nullable<long> STATUS_ID { get; set; }
        public string SERVER_FILE { get; set; }
    
        public virtual STATUS STATUS { get; set; }
    }
}
