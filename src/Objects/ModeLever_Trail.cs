/*
 * A long ID paired with a NAME_LEVEL string.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class ModeLever_Trail
    {
        public long ID { get; set; }
        public string NAME_LEVEL { get; set; }
    }
}
