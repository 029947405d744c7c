/*
 * One key-value tag for a post, typed by TYPE_TAG. ID_POST and TYPE_TAG_ID are nullable, so either
 * navigation property may be null.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class META_TAG
    {
        public long ID { get; set; }
        public Nullable<long> ID_POST { get; set; }
        public string KEY { get; set; }
        public string VALUE { get; set; }
        public Nullable<long> TYPE_TAG_ID { get; set; }
    
        public virtual POST POST { get; set; }
        public virtual TYPE_TAG TYPE_TAG { get; set; }
    }
}
