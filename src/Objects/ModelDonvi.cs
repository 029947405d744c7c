/*
 * A long ID with NAME and DISTRICT strings.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class ModelDonvi
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string DISTRICT { get; set; }
    }
}
