/*
 * One gallery with its number, name and text, and the GALLERY_DETAIL items that belong to it.
 */
namespace admin.elravel.gov.vn.Models
{
    using System.Collections.Generic;
    
    public class GALLERY
    {
        /// <summary>
        /// GALLERY_DETAIL starts as an empty set on new instances.
        /// </summary>
        public GALLERY()
        {
            this.GALLERY_DETAIL = new HashSet<GALLERY_DETAIL>();
        }
    
        public long ID { get; set; }
        public string GALLERY_NUMBER { get; set; }
        public string GALLERY_NAME { get; set; }
        public string CONTENT { get; set; }
    
        public virtual ICollection<GALLERY_DETAIL> GALLERY_DETAIL { get; set; }
    }
}
