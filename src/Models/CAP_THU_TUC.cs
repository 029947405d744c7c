/*
 * An int ID and TEN_CAP string with the related THU_TUC_HANH_CHINH rows, whose set starts empty on
 * construction.
 */
namespace admin.elravel.gov.vn.Models
{
    using System.Collections.Generic;
    
    public class CAP_THU_TUC
    {
        public CAP_THU_TUC()
        {
            this.THU_TUC_HANH_CHINH = new HashSet<THU_TUC_HANH_CHINH>();
        }
    
        public int ID { get; set; }
        public string TEN_CAP { get; set; }
    
        public virtual ICollection<THU_TUC_HANH_CHINH> THU_TUC_HANH_CHINH { get; set; }
    }
}
