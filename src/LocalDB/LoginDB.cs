/*
 * sqlite-net table row holding one stored user name and password, keyed by an auto-incremented
 * _Id.
 */
using SQLite;

namespace AttendanceSystem.Droid.LocalDB
{
    class LoginDB
    {
        [PrimaryKey, AutoIncrement, Column("_Id")]
        public int id { get; set; }

        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
