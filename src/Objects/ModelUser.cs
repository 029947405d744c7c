/*
 * User fields with no password: USERNAME, EMAIL, and nullable ROLE, PARENT_ID and
 * DEPENDENT_UNITS_ID.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class ModelUser
    {
        public long ID { get; set; }
        public string USERNAME { get; set; }
        public string EMAIL { get; set; }
        public Nullable<int> ROLE { get; set; }
        public Nullable<long> PARENT_ID { get; set; }
        public Nullable<long> DEPENDENT_UNITS_ID { get; set; }
    }
}
