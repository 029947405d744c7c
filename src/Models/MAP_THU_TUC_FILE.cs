/*
 * Joins one THU_TUC_HANH_CHINH to one FILE_THU_TUC. Both keys are non-nullable ints, so each row
 * must name both sides.
 */
namespace admin.elravel.gov.vn.Models
{
    public class MAP_THU_TUC_FILE
    {
        public int ID { get; set; }
        public int THU_TUC_ID { get; set; }
        public int FILE_THU_TUC_ID { get; set; }
    
        public virtual THU_TUC_HANH_CHINH THU_TUC_HANH_CHINH { get; set; }
        public virtual FILE_THU_TUC FILE_THU_TUC { get; set; }
    }
}
