/*
 * A long ID with URL_VIDEO, HEADING and CONTENT strings, and no validation.
 */
namespace admin.elravel.gov.vn.Objects
{
    public class Config_Video
    {
        public long ID { get; set; }
        public string URL_VIDEO { get; set; }
        public string HEADING { get; set; }
        public string CONTENT { get; set; }
    }
}
