/*
 * One row's fields: nullable PARENT_ID, STATUS_ID and STT, name, icon and URL strings, and
 * DISPLAY_FOOTER, which defaults to false.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class ModelConfig_Menu
    {
        public long ID { get; set; }
        public Nullable<int> PARENT_ID { get; set; }
        public string MENU_NAME { get; set; }
        public string ICON_CSS { get; set; }
        public string URL { get; set; }
        public Nullable<long> STATUS_ID { get; set; }
        public Nullable<int> STT { get; set; }
        public bool DISPLAY_FOOTER { get; set; }
    }
}
