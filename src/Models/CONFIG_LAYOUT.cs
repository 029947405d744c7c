/*
 * Layout settings kept as one row of nullable counts and display values: page sizes, item counts
 * for category, service, video and related-post blocks, a title and background, and two home-page
 * category slots.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class CONFIG_LAYOUT
    {
        public long ID { get; set; }
        public Nullable<int> ITEM_PER_PAGE { get; set; }
        public Nullable<int> ITEM_IN_CATEGORIES { get; set; }
        public Nullable<int> ITEM_IN_SERVICE { get; set; }
        public string TITLE { get; set; }
        public string BACKGROUND_IMG { get; set; }
        public string BACKGROUND_COLOR { get; set; }
        public Nullable<int> CAT_HOME_TOP { get; set; }
        public Nullable<int> CAT_HOME_RIGHT { get; set; }
        public Nullable<long> ITEM_IN_VIDEO_HOME { get; set; }
        public Nullable<int> ITEM_POST_RELATED { get; set; }
    }
}
