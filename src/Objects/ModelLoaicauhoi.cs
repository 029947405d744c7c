/*
 * Same shape as ANSWER_TYPE: ID, NAME and DESCRIPTION, no collection.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class ModelLoaicauhoi
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
