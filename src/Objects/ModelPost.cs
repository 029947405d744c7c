/*
 * Post data: text fields, a nullable CATEGORY_ID and ID_AUTHOR, an int STATUS_ID, and IMG_THUMS as
 * an uploaded file rather than a path.
 */
using System;
using System.Web;

namespace admin.elravel.gov.vn.Objects
{
    public class ModelPost
    {
        public long ID { get; set; }
        public string HEADING_LVL1 { get; set; }
        public Nullable<long> CATEGORY_ID { get; set; }
        public HttpPostedFileBase IMG_THUMS { get; set; }
        /// <summary>
        /// Kept as a string, so parsing it into a date is left to the caller.
        /// </summary>
        public string CLOSE_DATE { get; set; }
        public string DESCRIPTION { get; set; }
        public int STATUS_ID { get; set; }
        public string CONTENT { get; set; }
        public string URL { get; set; }
        public Nullable<long> ID_AUTHOR { get; set; }
    }
}
