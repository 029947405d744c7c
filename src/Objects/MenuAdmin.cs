/*
 * Id, Name, Icon_css and Url, plus a SubMenu list that starts empty rather than null.
 */
using System.Collections.Generic;

namespace admin.elravel.gov.vn.Objects
{
    public class MenuAdmin
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Icon_css { get; set; }
        public string Url { get; set; }
        public List<SubMenu> Submenu { get; set; } = new List<SubMenu>();
    }
}
