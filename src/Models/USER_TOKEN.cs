/*
 * Stores the JWT issued at login. Sign-in matches ID_USERS_RIGHTS against USER.ID, keeps one row
 * per user and sets EXPIRED to the token's exp time.
 */
namespace admin.elravel.gov.vn.Models
{
    using System;
    
    public class USER_TOKEN
    {
        public long ID { get; set; }
        public Nullable<long> ID_USERS_RIGHTS { get; set; }
        public string TOKEN { get; set; }
        public Nullable<System.DateTime> CREATED { get; set; }
        public Nullable<System.DateTime> UPDATED { get; set; }
        public Nullable<System.DateTime> EXPIRED { get; set; }
    
        public virtual USER USER { get; set; }
    }
}
