/*
 * A named type with a description, holding the ANSWER rows that point back to it; the set starts
 * empty.
 */
namespace admin.elravel.gov.vn.Models
{
    using System.Collections.Generic;
    
    public class ANSWER_TYPE
    {
        public ANSWER_TYPE()
        {
            this.ANSWERs = new HashSet<ANSWER>();
        }
    
        public long ID { get; set; }
        public string NAME { get; set; }
        public string DESCRIPTION { get; set; }
    
        public virtual ICollection<ANSWER> ANSWERs { get; set; }
    }
}
