/*
 * Just a long ID and a NAME string.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class ModelDocument_Type
    {
        public long ID { get; set; }
        public string NAME { get; set; }
    }
}
