/*
 * Holds ID, HEADING_LVL1, POST_DATE, AUTHOR and URL, with status both as the int STATUS_ID and as
 * STATUS text.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class PostDetail
    {
        public int ID { get; set; }
        public string HEADING_LVL1 { get; set; }
        public DateTime POST_DATE { get; set; }
        public string AUTHOR { get; set; }
        public int STATUS_ID { get; set; }
        public string STATUS { get; set; }
        public string URL { get; set; }
    }
}
