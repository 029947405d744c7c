/*
 * Category fields: nullable MENU_ID, CAT_TYPE, CAT_LVL1 and STT, strings for number, name,
 * DESCRTIPTION, URL title and icon, plus two bools.
 */
using System;

namespace admin.elravel.gov.vn.Objects
{
    public class ModelCategory
    {
        public long ID { get; set; }
        public Nullable<long> MENU_ID { get; set; }
        public string CAT_NUMBER { get; set; }
        public string CAT_NAME { get; set; }
        public Nullable<int> CAT_TYPE { get; set; }
        public string DESCRTIPTION { get; set; }
        public Nullable<int> CAT_LVL1 { get; set; }
        public string URL_TITLE { get; set; }
        public string ICON_CSS { get; set; }
        /// <summary>
        /// A bool here, while ModelConfig_Menu keeps its STATUS_ID as a nullable long.
        /// </summary>
        public bool STATUS_ID { get; set; }
        public Nullable<int> STT { get; set; }
        public bool DISPLAY_HOME { get; set; }
    }
}
