/*
 * Gathers eight int totals, which start at zero, and four typed lists (PostWating,
 * PostOfDependent, TrailOfDependent, AnswerHome) into one object.
 */
using System.Collections.Generic;

namespace admin.elravel.gov.vn.Objects
{
    public class LayoutHome
    {
        public int lichxetxu { get; set; }
        public int tongsobaiviet { get; set; }
        public int tongsochuyenmuctin { get; set; }
        public int tongsotailieu { get; set; }
        public int tongsocauhoiphapluat { get; set; }
        public int tongsolichxetxu { get; set; }
        public int tongsodiachilienket { get; set; }
        public int tongsouserdangnhap { get; set; }
        /// <summary>
        /// Unlike MenuAdmin.Submenu, none of these lists gets a default value, so each is null
        /// until assigned.
        /// </summary>
        public List<PostWating> baivietchodang { get; set; }
        public List<PostOfDependent> baivietdonvi { get; set; }
        public List<TrailOfDependent> lichxetxudonvi { get; set; }
        public List<AnswerHome> cauhoitrochaloi { get; set; }
    }
}
