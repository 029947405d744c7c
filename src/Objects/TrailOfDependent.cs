/*
 * A dv_id int, tendonvi string and sophienxetxu int.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class TrailOfDependent
    {
        public int dv_id { get; set; }
        public string tendonvi { get; set; }
        public int sophienxetxu { get; set; }
    }
}
