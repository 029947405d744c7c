/*
 * A named item with a DESCRIPTION and an optional DOCUMENT_TYPE_ID, but no type object.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class ModelDocument
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public Nullable<long> DOCUMENT_TYPE_ID { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
