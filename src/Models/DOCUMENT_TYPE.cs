/*
 * One document type name and the documents grouped under it.
 */
namespace admin.elravel.gov.vn.Models
{
    using System.Collections.Generic;
    
    public class DOCUMENT_TYPE
    {
        /// <summary>
        /// DOCUMENTS starts empty rather than null on new instances.
        /// </summary>
        public DOCUMENT_TYPE()
        {
            this.DOCUMENTS = new HashSet<DOCUMENT>();
        }
    
        public long ID { get; set; }
        public string NAME { get; set; }
    
        public virtual ICollection<DOCUMENT> DOCUMENTS { get; set; }
    }
}
