/*
 * Pairs a tendonvi string with an int, sobaiviet.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class PostOfDependent
    {
        public string tendonvi { get; set; }
        public int sobaiviet { get; set; }
    }
}
