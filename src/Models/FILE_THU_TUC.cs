/*
 * Metadata for one file used by THU_TUC_HANH_CHINH records. The link is many-to-many through
 * MAP_THU_TUC_FILE rows rather than a key on this class.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    using System.Collections.Generic;
    
    public class FILE_THU_TUC
    {
        public FILE_THU_TUC()
        {
            this.MAP_THU_TUC_FILE = new HashSet<MAP_THU_TUC_FILE>();
        }
    
        /// <summary>
        /// ID is an int, matching the int FILE_THU_TUC_ID in MAP_THU_TUC_FILE.
        /// </summary>
        public int ID { get; set; }
        public string FILE_NAME { get; set; }
        public string URL_FILE { get; set; }
        public string TYPE_FILE { get; set; }
        public Nullable<int> FILE_SIZE { get; set; }
        public Nullable<int> DOWNLOAD_COUNT { get; set; }
        public string IP_ADDRESS { get; set; }
    
        public virtual ICollection<MAP_THU_TUC_FILE> MAP_THU_TUC_FILE { get; set; }
    }
}
