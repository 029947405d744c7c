/*
 * Holds CASE_NAME and ADDRESS text, with TRIAL_LEVEL_ID, DEPENDENT_UNITS_ID and DATE_TIME all
 * nullable.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class Trail_Calendar
    {
        public long ID { get; set; }
        public string CASE_NAME { get; set; }
        public Nullable<long> TRIAL_LEVEL_ID { get; set; }
        public Nullable<long> DEPENDENT_UNITS_ID { get; set; }
        public string ADDRESS { get; set; }
        public Nullable<DateTime> DATE_TIME { get; set; }
    }
}
