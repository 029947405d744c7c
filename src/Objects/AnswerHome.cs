/*
 * Three values for one entry: two strings and ngaygui, a non-nullable DateTime.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class AnswerHome
    {
        public string tennguoihoi { get; set; }
        public DateTime ngaygui { get; set; }
        public string noidungcauhoi { get; set; }
    }
}
