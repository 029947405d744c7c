/*
 * A flat ANSWER shape without status, date or navigation: ID, contact strings, QUESTION, RESPOND
 * and an optional ANSWER_TYPE_ID.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class Answer
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string ADDRESS { get; set; }
        public string PHONE { get; set; }
        public string EMAIL { get; set; }
        public string QUESTION { get; set; }
        public Nullable<long> ANSWER_TYPE_ID { get; set; }
        public string RESPOND { get; set; }
    }
}
