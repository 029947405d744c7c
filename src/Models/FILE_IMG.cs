/*
 * Metadata for one image: name, path, type, size, WIDTH and HEIGHT, an IP address and the
 * FILE_SERVER field. The class has no navigation properties.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class FILE_IMG
    {
        public long ID { get; set; }
        public Nullable<int> KEY { get; set; }
        public string IMG_NAME { get; set; }
        public string URL_IMG { get; set; }
        public string TYPE_IMG { get; set; }
        public Nullable<int> IMG_SIZE { get; set; }
        public Nullable<int> WIDTH { get; set; }
        public Nullable<int> HEIGHT { get; set; }
        public string IP_ADDRESS { get; set; }
        public string FILE_SERVER { get; set; }
    }
}
