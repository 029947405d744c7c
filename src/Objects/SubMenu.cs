/*
 * Child item of MenuAdmin.Submenu: Id, Name and Url, with no icon.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class SubMenu
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
