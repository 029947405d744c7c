/*
 * One document entry with name, description, creation date and active flag, grouped under a
 * DOCUMENT_TYPE through DOCUMENT_TYPE_ID.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class DOCUMENT
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public Nullable<long> DOCUMENT_TYPE_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public Nullable<System.DateTime> DATE_CREATE { get; set; }
        /// <summary>
        /// ACTIVE is nullable, so it can be true, false or null.
        /// </summary>
        public Nullable<bool> ACTIVE { get; set; }
    
        public virtual DOCUMENT_TYPE DOCUMENT_TYPE { get; set; }
    }
}
