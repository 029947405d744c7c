/*
 * Five values per post: int POST_ID, CATEGORY_ID and COUNT_TAG, with AUTHOR and POST_HEADING_LVL1
 * strings.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class MngTagPost
    {
        public int POST_ID { get; set; }
        public string AUTHOR { get; set; }
        public int CATEGORY_ID { get; set; }
        public int COUNT_TAG { get; set; }
        public string POST_HEADING_LVL1 { get; set; }
    }
}
