/*
 * One post: heading, description, thumbnail, content and URL, with author, approval, edit and
 * close fields, view and comment counters, a PIN value and links to a category and a
 * DEPENDENT_UNITS row. Its comments and META_TAG rows hang off it as collections. CATEGORY_ID and
 * DEPENDENT_UNITS_ID sit beside the CATEGORy and DEPENDENT_UNITS properties.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    using System.Collections.Generic;
    
    public class POST
    {
        /// <summary>
        /// COMMENTS and META_TAG start as empty sets, so new posts can take children without a null
        /// check.
        /// </summary>
        public POST()
        {
            this.COMMENTS = new HashSet<COMMENT>();
            this.META_TAG = new HashSet<META_TAG>();
        }
    
        public long ID { get; set; }
        public string POST_NUMBER { get; set; }
        public Nullable<long> CATEGORY_ID { get; set; }
        public string HEADING_LVL1 { get; set; }
        public string DESCRIPTION { get; set; }
        public string IMG_THUMS { get; set; }
        public Nullable<long> ID_AUTHOR { get; set; }
        public Nullable<System.DateTime> POST_DATE { get; set; }
        public Nullable<System.DateTime> POST_UPDATE { get; set; }
        public Nullable<int> ID_APPROVER { get; set; }
        public Nullable<System.DateTime> APPROVER_DATE { get; set; }
        /// <summary>
        /// STATUS_ID is a plain value here, because POST has no STATUS navigation property.
        /// </summary>
        public Nullable<int> STATUS_ID { get; set; }
        public Nullable<int> TOTAL_VIEW { get; set; }
        public Nullable<int> TOTAL_COMMENT { get; set; }
        public string SERVER_FILE { get; set; }
        public string URL { get; set; }
        public string CONTENT { get; set; }
        public string REASON_APPROVE { get; set; }
        public string REASON_EDIT { get; set; }
        public Nullable<System.DateTime> CLOSE_DATE { get; set; }
        public string REASON_CLOSE { get; set; }
        public Nullable<int> ID_CLOSER { get; set; }
        public Nullable<int> PIN { get; set; }
        public Nullable<long> DEPENDENT_UNITS_ID { get; set; }
    
        public virtual CATEGORy CATEGORy { get; set; }
        public virtual ICollection<COMMENT> COMMENTS { get; set; }
        public virtual DEPENDENT_UNITS DEPENDENT_UNITS { get; set; }
        public virtual ICollection<META_TAG> META_TAG { get; set; }
    }
}
