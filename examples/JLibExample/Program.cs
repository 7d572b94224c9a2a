/*
 * Recreates a SQLite station table with three fixed rows and loads them into a DataTable. It then
 * drops rows shallower than minDepth and writes what is left as an HTML table. The depth filter
 * acts only on the in-memory DataTable, so the database keeps all three rows.
 */
using System;
using System.IO;
using JLib;
using Mono.Data.Sqlite;

/// <summary>
/// JLib in short: switches read with Arguments, a few statements run through JDBI on SQLite
/// (Mono.Data.Sqlite), and the result written as an HTML table with JWeb.
/// Usage: JLibExample -db=stations.db -out=stations.html [-minDepth=5]
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        Arguments a = new Arguments(args);
        if (a["db"] == null || a["out"] == null)
        {
            Console.Error.WriteLine("usage: JLibExample -db=file.db -out=file.html [-minDepth=5]");
            return 1;
        }
        JDBI db = new JDBI(new SqliteConnection("Data Source=" + a["db"]), new SqliteCommand());
        // The table is dropped first so that every run starts from an empty table.
        db.execSQLQuery("DROP TABLE IF EXISTS station\r\nGO\r\nCREATE TABLE station (id INTEGER PRIMARY KEY, name TEXT, depth REAL)", true);
        string[] names = { "Anholt", "Drogden", "Fehmarn Belt" };
        double[] depths = { 18.5, 7.2, 28.0 };
        for (int i = 0; i < names.Length; i++)
            db.execSQLQuery(db.createInsertSQL("station", new[] { "id", "name", "depth" }, new object[] { i + 1, names[i], depths[i] }));
        // Invariant parsing reads "5.5" the same on any locale; the default of 0 removes none of
        // the depths below.
        double minDepth = a["minDepth"] != null ? double.Parse(a["minDepth"], System.Globalization.CultureInfo.InvariantCulture) : 0;
        var table = db.getDataTable("SELECT id, name, depth FROM station ORDER BY id", new SqliteDataAdapter());
        // For example, minDepth 10 matches Drogden (7.2), leaving two rows.
        foreach (System.Data.DataRow r in table.Select("depth < " + minDepth.ToString(System.Globalization.CultureInfo.InvariantCulture)))
            r.Delete();
        // Without AcceptChanges, the deleted rows would stay in Rows, marked Deleted, and would
        // still be counted.
        table.AcceptChanges();
        File.WriteAllText(a["out"], JWeb.DataTable2HTMLTable(table, "", "border=\"1\"", "", "", 40));
        // The COUNT comes from the database, so it stays 3 even when fewer rows are written.
        Console.WriteLine(db.getInt("SELECT COUNT(*) FROM station") + " stations, " + table.Rows.Count + " written to " + a["out"]);
        return 0;
    }
}
