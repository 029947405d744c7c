/*
 * A row with a name, principal and diagram IDs, an optional version and a binary definition as
 * bytes.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class sysdiagram
    {
        public string name { get; set; }
        public int principal_id { get; set; }
        public int diagram_id { get; set; }
        public Nullable<int> version { get; set; }
        public byte[] definition { get; set; }
    }
}
