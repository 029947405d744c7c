/*
 * One tag type name and the META_TAG and TAG rows that reference it.
 */
namespace admin.elravel.gov.vn.Models
{
    using System.Collections.Generic;
    
    public class TYPE_TAG
    {
        /// <summary>
        /// Both sets start empty on new instances, so neither is null after construction.
        /// </summary>
        public TYPE_TAG()
        {
            this.META_TAG = new HashSet<META_TAG>();
            this.TAGS = new HashSet<TAG>();
        }
    
        public long ID { get; set; }
        public string NAME { get; set; }
    
        public virtual ICollection<META_TAG> META_TAG { get; set; }
        public virtual ICollection<TAG> TAGS { get; set; }
    }
}
