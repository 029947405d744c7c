/*
 * One slide: image path, heading and text, order, speed and transition, the SERVER_FILE field and
 * a STATUS link.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class CONFIG_SLIDE
    {
        public long ID { get; set; }
        public string URL_IMG { get; set; }
        public string HEADING { get; set; }
        public string CONTENT { get; set; }
        public Nullable<int> STT { get; set; }
        public Nullable<int> SPEED { get; set; }
        public string TRANSITION { get; set; }
        /// <summary>
        /// STATUS_ID is nullable, so a slide may have no STATUS row.
        /// </summary>
        public Nullable<long> STATUS_ID { get; set; }
        public string SERVER_FILE { get; set; }
    
        public virtual STATUS STATUS { get; set; }
    }
}
