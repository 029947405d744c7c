/*
 * One key-value pair with no link to any post.
 */
namespace admin.elravel.gov.vn.Models
{
    public class DEFAULT_META_TAG
    {
        public long ID { get; set; }
        public string KEY { get; set; }
        public string VALUE { get; set; }
    }
}
