/*
 * A long ID paired with an int STATUS_ID.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class StatusPost
    {
        public long ID { get; set; }
        public int STATUS_ID { get; set; }
    }
}
