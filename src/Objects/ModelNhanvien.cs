/*
 * An ID, NAME, EMAIL, PHONE_NUMBER and ADDRESS, with BIRTHDAY nullable.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class ModelNhanvien
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        /// <summary>
        /// Typed long, so it holds a number rather than text.
        /// </summary>
        public long ADDRESS { get; set; }
        public string EMAIL { get; set; }
        public string PHONE_NUMBER { get; set; }
        public Nullable<DateTime> BIRTHDAY { get; set; }
    }
}
