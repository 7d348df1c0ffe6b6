/*
 * Reads and writes the zones table and the table that links zones to task-management rows.
 * AddZones and UpdateZones catch any exception, log it with Shared.Log, and return -1 (as the
 * string "-1" for AddZones) instead of throwing. The three link methods do not catch, so their
 * errors reach the caller. Deleting a zone's links by zone and then adding each pair again
 * rebuilds that zone's task list.
 */
using System;
using System.Data;
using time.track.utils;

namespace Data
{
    public class dbZones
    {
        private readonly dbHelper db;

        public dbZones(dbHelper db)
        {
            this.db = db;
        }

        // idZones "": every zone
        public DataTable GetZones(string idZones)
        {
            // An empty idZones makes the first test true, so every zone is returned, sorted by
            // name.
            return db.Fill("select * from zones where @p0 = '' or idZones = @p0 order by name", idZones);
        }

        // the new zone's id, or "-1"
        public string AddZones(string name, string coordinates, string radius, string idEmployees)
        {
            try
            {
                // radius arrives as text and is cast to int in SQL, so a value like "12a" fails in
                // the database and ends in the catch below. nullif stores an empty idEmployees as
                // NULL. "returning idZones" yields the new key, which ToString turns into the
                // string result.
                return db.Scalar("insert into zones (name, coordinates, radius, idEmployees) values (@p0, @p1, cast(@p2 as int), nullif(@p3, '')) returning idZones",
                    name, coordinates, radius, idEmployees).ToString();
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error adding zone " + name, ex);
                return "-1";
            }
        }

        // the rows changed, or -1
        public int UpdateZones(string idZones, string name, string coordinates, string radius, string idEmployees)
        {
            try
            {
                // The arguments follow @p0..@p4, so idZones comes first even though it is used
                // last in the where clause. A return of 0 means no zone has that id, which is not
                // the same as -1 for an error.
                return db.Execute("update zones set name = @p1, coordinates = @p2, radius = cast(@p3 as int), idEmployees = nullif(@p4, '') where idZones = @p0",
                    idZones, name, coordinates, radius, idEmployees);
            }
            catch (Exception ex)
            {
                Shared.Log.Error("Error updating zone " + idZones, ex);
                return -1;
            }
        }

        public int AddZonesTaskManagement(string idZones, string idTaskManagement)
        {
            // "on conflict do nothing" skips a pair that hits a unique constraint instead of
            // raising an error, so repeating a pair is harmless.
            return db.Execute("insert into zonesTaskManagement (idZones, idTaskManagement) values (@p0, @p1) on conflict do nothing", idZones, idTaskManagement);
        }

        public int DeleteZonesTaskManagementByZone(string idZones)
        {
            return db.Execute("delete from zonesTaskManagement where idZones = @p0", idZones);
        }

        public DataTable GetZonesTaskManagementByZone(string idZones)
        {
            // The inner join drops links whose task row is missing. The rows come back sorted by
            // task code.
            return db.Fill("select zt.idZones, t.idTaskManagement, t.code, t.name from zonesTaskManagement zt join taskManagement t on t.idTaskManagement = zt.idTaskManagement where zt.idZones = @p0 order by t.code", idZones);
        }
    }
}
