/*
 * An int ID with URL_TITLE and CAT_NAME strings; ThuTuc embeds it as LINH_VUC.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class Category
    {
        public int ID { get; set; }
        public string URL_TITLE { get; set; }
        public string CAT_NAME { get; set; }
    }
}
