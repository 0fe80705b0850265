/*
 * sqlite-net table row for an office location, keyed by an auto-incremented _Id column, with
 * coordinates kept as strings and a sequence number.
 */
using SQLite;

namespace AttendanceSystem.Droid.LocalDB
{
    class OfficeLocationDB
    {
        [PrimaryKey, AutoIncrement, Column("_Id")]
        public int id { get; set; }

        public decimal OfficeLocationID { get; set; }
        public string LocationCode { get; set; }
        public string LocationName { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public int Sequenceno { get; set; }
    }

}
