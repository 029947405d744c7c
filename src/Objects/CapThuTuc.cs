/*
 * A flat copy of CAP_THU_TUC's ID and TEN_CAP, without its collection.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class CapThuTuc
    {
        public int ID { get; set; }
        public string TEN_CAP { get; set; }
    }
}
