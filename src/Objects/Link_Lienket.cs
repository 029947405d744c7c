/*
 * An ID, LINK_NAME and URL, plus TYPE, a nullable bool with three states.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class Link_Lienket
    {
        public long ID { get; set; }
        public string LINK_NAME { get; set; }
        public Nullable<bool> TYPE { get; set; }
        public string URL { get; set; }
    }
}
