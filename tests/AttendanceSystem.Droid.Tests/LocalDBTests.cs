/*
 * Checks that both local tables round-trip rows through a throwaway SQLite file: it creates each
 * table and inserts two objects, then expects keys 1 and 2 on the objects, an _Id column and
 * unchanged fields.
 */
using System;
using System.IO;
using System.Linq;
using AttendanceSystem.Droid.LocalDB;
using SQLite;
using Xunit;

namespace AttendanceSystem.Droid.Tests
{
    public class LocalDBTests
    {
        [Fact]
        public void TablesStoreRowsUnderTheIdKey()
        {
            // A fresh GUID name starts every run on an empty file, so keys begin at 1.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
            var logins = new[] { new LoginDB { UserName = "ann", Password = "a1" }, new LoginDB { UserName = "bob", Password = "b2" } };
            var offices = new[]
            {
                new OfficeLocationDB { OfficeLocationID = 10.5m, LocationCode = "HQ", LocationName = "Head office", Latitude = "23.0225", Longitude = "72.5714", Sequenceno = 1 },
                new OfficeLocationDB { OfficeLocationID = 11m, LocationCode = "BR", LocationName = "Branch", Latitude = "-33.8688", Longitude = "151.2093", Sequenceno = 2 },
            };
            using (var db = new SQLiteConnection(path))
            {
                db.CreateTable<LoginDB>();
                db.CreateTable<OfficeLocationDB>();
                db.InsertAll(logins);
                db.InsertAll(offices);

                // InsertAll is expected to write keys back onto the original objects, so these
                // arrays are checked directly.
                Assert.Equal(new[] { 1, 2 }, logins.Select(l => l.id));
                Assert.Equal(new[] { 1, 2 }, offices.Select(o => o.id));
                // The property is id, but the column looked up is _Id.
                Assert.Contains(db.GetTableInfo("LoginDB"), c => c.Name == "_Id");
                Assert.Contains(db.GetTableInfo("OfficeLocationDB"), c => c.Name == "_Id");
                Assert.Equal(logins.Select(l => (l.id, l.UserName, l.Password)), db.Table<LoginDB>().ToList().Select(l => (l.id, l.UserName, l.Password)));
                // Includes decimal 10.5 and negative coordinate strings, which must read back
                // exactly.
                Assert.Equal(offices.Select(o => (o.id, o.OfficeLocationID, o.LocationCode, o.LocationName, o.Latitude, o.Longitude, o.Sequenceno)),
                    db.Table<OfficeLocationDB>().ToList().Select(o => (o.id, o.OfficeLocationID, o.LocationCode, o.LocationName, o.Latitude, o.Longitude, o.Sequenceno)));
            }
            // Runs after the using block has closed the connection.
            File.Delete(path);
        }
    }
}
