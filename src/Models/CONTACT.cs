/*
 * One contact record with address, phone, email and map text; DEPENDENT_UNIS_ID is kept as a plain
 * value with no navigation property.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class CONTACT
    {
        public long ID { get; set; }
        public Nullable<long> DEPENDENT_UNIS_ID { get; set; }
        public string ADDREST { get; set; }
        public string PHONE { get; set; }
        public string EMAIL { get; set; }
        public string MAP { get; set; }
    }
}
