/*
 * Holds PASS_OLD, PASS_NEW and REPASS_NEW; nothing here compares them.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class ChangePass
    {
        public string PASS_OLD { get; set; }
        public string PASS_NEW { get; set; }
        public string REPASS_NEW { get; set; }
    }
}
