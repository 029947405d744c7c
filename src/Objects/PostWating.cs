/*
 * Five fields for one item: Id, Heading_lv1, non-nullable Post_date, and Dependent_units and
 * Author strings.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class PostWating
    {
        public int Id { get; set; }
        public string Heading_lv1 { get; set; }
        public DateTime Post_date { get; set; }
        public string Dependent_units { get; set; }
        public string Author { get; set; }
    }
}
