/*
 * One visitor record with referrer, agent, platform, version, IP address and a count. LAST_COUNTER
 * is raw bytes, and there are no navigation properties.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class STATISTICS_VISITOR
    {
        public long ID { get; set; }
        public byte[] LAST_COUNTER { get; set; }
        public string REFERRED { get; set; }
        public string AGENT { get; set; }
        public string PLATFORM { get; set; }
        public string VERSION { get; set; }
        public string IP_ADDRESS { get; set; }
        public Nullable<int> COUNT { get; set; }
    }
}
