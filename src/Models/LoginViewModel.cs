/*
 * Holds a username and password as plain strings.
 */
namespace admin.elravel.gov.vn.Models
{
    public class LoginViewModel
    {
        public string username { get; set; }
        public string password { get; set; }
    }
}
