/*
 * Metadata for one attached file: name, path, type, size, download count and IP address, with
 * ID_POST held as a plain value and no POST navigation property.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class FILE_ATTACH
    {
        public long ID { get; set; }
        public Nullable<long> ID_POST { get; set; }
        public Nullable<int> KEY { get; set; }
        public string FILE_NAME { get; set; }
        public string URL_FILE { get; set; }
        public string TYPE_FILE { get; set; }
        public Nullable<int> FILE_SIZE { get; set; }
        public Nullable<int> DOWNLOAD_COUNT { get; set; }
        public string IP_ADDRESS { get; set; }
    }
}
