/*
 * One ordered tag entry holding ID_POST and TAG_POST_ID as plain values, with only TYPE_TAG as a
 * navigation property.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class TAG
    {
        public long ID { get; set; }
        public Nullable<long> ID_POST { get; set; }
        public Nullable<long> TAG_POST_ID { get; set; }
        public Nullable<int> ORDER { get; set; }
        public Nullable<long> TYPE_TAG_ID { get; set; }
    
        public virtual TYPE_TAG TYPE_TAG { get; set; }
    }
}
