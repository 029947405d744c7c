/*
 * One link with name, image, target URL and two nullable flags, TYPE and ACTIVE, each of which may
 * be true, false or null.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class LINK_CONFIG
    {
        public long ID { get; set; }
        public string LINK_NAME { get; set; }
        public Nullable<bool> TYPE { get; set; }
        public string URL_IMG { get; set; }
        public Nullable<bool> ACTIVE { get; set; }
        public string URL { get; set; }
    }
}
