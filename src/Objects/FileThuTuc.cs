/*
 * Links a FileName to ThuTucID and TAI_LIEU_ID, both ints.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class FileThuTuc
    {
        public int ThuTucID { get; set; }
        public string FileName { get; set; }
        public int TAI_LIEU_ID { get; set; }
    }
}
