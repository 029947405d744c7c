/*
 * Holds contact strings, QUESTION and RESPOND text, a nullable STATUS and DATE_CREATE, and an
 * optional link to one ANSWER_TYPE.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class ANSWER
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string ADDRESS { get; set; }
        public string PHONE { get; set; }
        public string EMAIL { get; set; }
        public string QUESTION { get; set; }
        public string RESPOND { get; set; }
        public Nullable<int> STATUS { get; set; }
        public Nullable<System.DateTime> DATE_CREATE { get; set; }
        public Nullable<long> ANSWER_TYPE_ID { get; set; }
    
        /// <summary>
        /// Virtual, which lets Entity Framework proxies load it lazily.
        /// </summary>
        public virtual ANSWER_TYPE ANSWER_TYPE { get; set; }
    }
}
