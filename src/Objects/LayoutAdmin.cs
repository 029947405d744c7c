/*
 * Three int counters; each is zero until a caller sets it.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class LayoutAdmin
    {
        public int baivietchodang { get; set; }
        public int cauhoichotraloi { get; set; }
        public int soluottruycap { get; set; }
    }
}
