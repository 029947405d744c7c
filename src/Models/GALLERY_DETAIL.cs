/*
 * One image in a gallery with heading, text and STT order; GALLERY_ID is nullable, so the GALLERY
 * property may be null.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class GALLERY_DETAIL
    {
        public long ID { get; set; }
        public Nullable<long> GALLERY_ID { get; set; }
        public string URL_IMG { get; set; }
        public string HEADING { get; set; }
        public string CONTENT { get; set; }
        public Nullable<int> STT { get; set; }
    
        public virtual GALLERY GALLERY { get; set; }
    }
}
