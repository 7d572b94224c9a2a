/*
 * Exercises JLib helpers: JDBI against throwaway SQLite files, the Arguments switch parser, JWeb's
 * HTML table writer and reader, downloads from a local HttpListener, the animation page writer and
 * the SortBy extension. database() recreates a named file with tables t and u, and puts two rows
 * in t, so the JDBI tests start from known values. One test runs JLibExample.exe as a child
 * process and checks its exit code, its standard output and the HTML table it writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using JLib;
using Mono.Data.Sqlite;
using Xunit;

namespace fsViewer.Tests
{
    public class JLibTests
    {
        /// <summary>
        /// Deletes any earlier file first, so each test starts from the same two rows of t and an
        /// empty u.
        /// </summary>
        static JDBI database(string name)
        {
            string file = Path.Combine(Fixtures.Dir, name);
            File.Delete(file);
            var db = new JDBI(new SqliteConnection("Data Source=" + file), new SqliteCommand());
            // Two CREATE statements separated by a GO line. The transaction test shows the true
            // flag grouping such a run so that a failure undoes it.
            db.execSQLQuery("CREATE TABLE t (id INTEGER, name TEXT, at DATETIME)\r\nGO\r\nCREATE TABLE u (k INTEGER)", true);
            // The apostrophe in O'Hara exercises quote escaping in createInsertSQL. The null time
            // in row 2 is read back as DateTime.MinValue later.
            db.execSQLQuery(db.createInsertSQL("t", new[] { "id", "name", "at" }, new object[] { 1, "O'Hara", new DateTime(2020, 5, 6, 7, 8, 9) }));
            db.execSQLQuery(db.createInsertSQL("t", new[] { "id", "name", "at" }, new object[] { 2, "Bo", null }));
            return db;
        }

        [Fact]
        public void ArgumentsReadSwitchesInTheirForms()
        {
            // Switches come in -, -- and / forms. "/out" takes the next token as its value, quotes
            // around 'A B' are stripped, and the repeated -db keeps its first value.
            var a = new Arguments(new[] { "-db=x.db", "--verbose", "/out", "o.html", "-name='A B'", "-db=twice" });
            Assert.Equal("x.db", a["db"]);
            Assert.Equal("true", a["verbose"]);
            Assert.Equal("o.html", a["out"]);
            Assert.Equal("A B", a["name"]);
            Assert.Null(a["none"]);
        }

        [Fact]
        public void ExampleWritesTheTableOfItsDatabase()
        {
            string html = Path.Combine(Fixtures.Dir, "example.html");
            // Runs the example program with a database, an output file and minDepth=10, capturing
            // its standard output.
            var p = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JLibExample.exe"),
                "-db=" + Path.Combine(Fixtures.Dir, "example.db") + " -out=" + html + " -minDepth=10") { UseShellExecute = false, RedirectStandardOutput = true });
            string said = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            Assert.Contains("3 stations, 2 written", said);
            // Row 0 of htmlTbl2StrArr is the header, so [1] is the first data row.
            Assert.Equal(new[] { "1", "Anholt", "18.5" }, JWeb.htmlTbl2StrArr(File.ReadAllText(html))[1]);
        }

        [Fact]
        public void StatementsRunInATransactionAndRollBack()
        {
            JDBI db = database("tx.db");
            // The test expects an empty string from a working connection.
            Assert.Equal(string.Empty, db.testConn());
            // The result 2 is the total of rows affected by both statements of the run.
            Assert.Equal(2, db.execSQLQuery("INSERT INTO u VALUES (1)\r\nGO\r\nINSERT INTO u VALUES (2)", true));
            // The second statement fails on a missing table, so the whole run throws.
            Assert.ThrowsAny<Exception>(() => db.execSQLQuery("INSERT INTO u VALUES (3)\r\nGO\r\nINSERT INTO nowhere VALUES (4)", true));
            Assert.Equal(2, db.getInt("SELECT COUNT(*) FROM u"));   // the first insert of the failed run is rolled back
            // MAX over no rows yields NULL, which getInt reports as -1.
            Assert.Equal(-1, db.getInt("SELECT MAX(k) FROM u WHERE k > 5"));
            // The key is looked up as "data source" although the connection string spells it "Data
            // Source".
            Assert.Equal("tx.db", Path.GetFileName(db.connStrItem("data source")));
        }

        [Fact]
        public void ReadersTablesAndScalars()
        {
            JDBI db = database("read.db");
            DbDataReaderCheck(db);
            DataTable t = db.getDataTable("SELECT id, name FROM t ORDER BY id", new SqliteDataAdapter());
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal("O'Hara", t.Rows[0]["name"]);
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), db.getDateTime("SELECT at FROM t WHERE id = 1"));
            // A NULL time gives DateTime.MinValue, and a query with no row gives string.Empty from
            // getString.
            Assert.Equal(DateTime.MinValue, db.getDateTime("SELECT at FROM t WHERE id = 2"));
            Assert.Equal("Bo", db.getString("SELECT name FROM t WHERE id = 2"));
            Assert.Equal(string.Empty, db.getString("SELECT name FROM t WHERE id = 3"));
            // The extra argument selects column 1 instead of the first column.
            Assert.Equal("Bo", db.getString("SELECT id, name FROM t WHERE id = 2", 1));
            // SQLite returns COUNT(*) as a long, hence 2L.
            Assert.Equal(2L, db.getObject("SELECT COUNT(*) FROM t"));
        }

        /// <summary>
        /// Opens a reader, reads one row, then checks that closeReader leaves it closed.
        /// </summary>
        static void DbDataReaderCheck(JDBI db)
        {
            var r = db.getReader("SELECT name FROM t ORDER BY id");
            Assert.True(r.Read());
            Assert.Equal("O'Hara", r.GetString(0));
            db.closeReader(r);
            Assert.True(r.IsClosed);
        }

        [Fact]
        public void ArrayKeyValueListItemAndTextResults()
        {
            JDBI db = database("arr.db");
            Assert.Equal(new[] { "O'Hara", "Bo" }, db.getStringArray("SELECT name FROM t ORDER BY id"));
            Assert.Equal(new[] { 1, 2 }, db.getIntArray("SELECT id FROM t ORDER BY id"));
            Assert.Equal(new[] { new KeyValuePair<int, string>(1, "O'Hara"), new KeyValuePair<int, string>(2, "Bo") }, db.getKeyValuePairArray("SELECT id, name FROM t ORDER BY id"));
            // With a text first column the key-value reader yields an empty array rather than
            // throwing.
            Assert.Empty(db.getKeyValuePairArray("SELECT name, id FROM t"));
            Assert.Equal("Bo", db.getListItemArray("SELECT id, name FROM t ORDER BY id")[1].Text);
            // The JavaScript forms leave numbers bare and put strings in single quotes, with the
            // apostrophe escaped by a backslash.
            Assert.Equal("{1:'O\\'Hara',2:'Bo'}", db.getJSIDValueObj("SELECT id, name FROM t ORDER BY id"));
            Assert.Equal("[{\"id\":1,\"name\":'O\\'Hara'},{\"id\":2,\"name\":'Bo'}]", db.getJSArrayElemObj("SELECT id, name FROM t ORDER BY id"));
            Assert.Equal("{\"id\": [1,2], \"name\": ['O\\'Hara','Bo']}", db.getJSArray("SELECT id, name FROM t ORDER BY id"));
            // An empty result still lists every column key, each with an empty array.
            Assert.Equal("{\"id\": [], \"name\": []}", db.getJSArray("SELECT id, name FROM t WHERE id > 5"));
            // Fields are joined by ";", rows by "|" and NULL shown as "-", with a header row.
            // Replace renames the CASE expression, which the header shows verbatim.
            Assert.Equal("id;name|1;O'Hara|2;-", db.getSeparatedString("SELECT id, CASE id WHEN 1 THEN name END FROM t ORDER BY id", ";", "|", "-", true).Replace("CASE id WHEN 1 THEN name END", "name"));
            // The defaults are a comma between fields and CRLF between rows, with no header.
            Assert.Equal("1,O'Hara\r\n2,Bo", db.getSeparatedString("SELECT id, name FROM t ORDER BY id"));
        }

        [Fact]
        public void DateHelpersAndSqlBuilders()
        {
            // No data source is set because these helpers only format and parse text.
            var db = new JDBI(new SqliteConnection(), new SqliteCommand());
            var t = new DateTime(2021, 2, 3, 4, 5, 6);
            Assert.Equal("2021-02-03 04:05:06", db.DT2DTStr(t));
            Assert.Equal(t, db.DTStr2DT("2021-02-03 04:05:06"));
            // A string cut after the hour still parses; an unreadable one gives DateTime.MinValue.
            Assert.Equal(new DateTime(2021, 2, 3, 4, 0, 0), db.DTStr2DT("2021-02-03 04"));
            Assert.Equal(DateTime.MinValue, db.DTStr2DT("2021-xx-03"));
            Assert.Equal("it''s", db.formatStr4Ins("it's"));
            Assert.Equal("null", db.formatStr4Ins(null));
            // The string "null" is written unquoted like the null value, strings double their
            // quotes, and DateTime uses the DT2DTStr form.
            Assert.Equal("INSERT INTO t(a,b,c,d) VALUES (1,'x''y',null,'2021-02-03 04:05:06')", db.createInsertSQL("t", new[] { "a", "b", "c", "d" }, new object[] { 1, "x'y", "null", t }));
            // The expected text is an UPDATE with WHERE on the first column, then an INSERT if
            // @@ROWCOUNT is 0. Replace inserts the WHERE a=1 into the template.
            Assert.Equal("UPDATE t SET a=1,b='x'\nIF @@ROWCOUNT = 0\nBEGIN\n  INSERT INTO t(a,b) VALUES (1,'x')\nEND\n".Replace("SET a=1,b='x'", "SET a=1,b='x' WHERE a=1"),
                db.createReplaceSQL("t", new[] { "a", "b" }, new object[] { 1, "x" }));
            // Under German culture the decimal separator in the SQL must stay a point, for both
            // double and decimal.
            Fixtures.InCulture("de-DE", () => Assert.Equal("INSERT INTO t(a,b) VALUES (1.5,2.25)", db.createInsertSQL("t", new[] { "a", "b" }, new object[] { 1.5, 2.25m })));
        }

        [Fact]
        public void HtmlTablesSortHideWidenAndFixTheirHeader()
        {
            var dt = new DataTable();
            dt.Columns.Add("n", typeof(int));
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("secret", typeof(string));
            dt.Rows.Add(1, "b<c", "x");
            dt.Rows.Add(2, "averyveryverylongname", "y");
            // The URL asks for [name] ascending, so the long name sorts first. The template adds n
            // as a leading cell, the secret column is hidden, widths 10 and 20 are applied, and
            // the long name is shortened to five letters plus "..." inside a link.
            string sorted = JWeb.DataTable2HTMLTable(dt, "page?a=1&JWDTSortBy=%5Bname%5D%20asc", "id=\"t\"", "", "<td>%n%</td>", 5, new[] { "secret" }, "", new[] { 10, 20 }, 5, "");
            string[][] cells = JWeb.htmlTbl2StrArr(sorted);
            Assert.Equal(new[] { "2", "2", "avery...</a>" }, new[] { cells[1][0], cells[1][1], cells[1][2].Substring(cells[1][2].IndexOf('>') + 1) });
            Assert.Equal(new[] { "1", "1", "b&lt;c" }, cells[2]);
            // The name header link offers the opposite direction, desc.
            Assert.Contains("JWDTSortBy=[name] desc", System.Web.HttpUtility.HtmlDecode(sorted));
            Assert.DoesNotContain("secret", sorted);
            Assert.Contains("<td width=\"20\">", sorted);
            // Given a scroller id, the output ties a fixed header div to that element's scroll.
            // The 65px width equals the column widths 10+20+30 plus 5.
            string fixedHead = JWeb.DataTable2HTMLTable(dt, "", "", "", "", -1, new string[0], "", new[] { 10, 20, 30 }, 5, "scroller");
            Assert.Contains("getElementById('scroller').onscroll", fixedHead);
            Assert.Contains("<div id=\"JWebTblHead\" style=\"position:absolute; top:0px;width:65px", fixedHead);
            // Cell attributes are dropped and a trailing &nbsp; is removed.
            Assert.Equal(new[] { "a", "b" }, JWeb.htmlTblRow2StrArr("<tr><td>a</td><td class=\"x\">b&nbsp;</td></tr>"));
        }

        [Fact]
        public void WebPagesAndFilesFromALocalServer()
        {
            var listener = new HttpListener();
            // The port is derived from the tick count, so back-to-back runs are unlikely to reuse
            // the same one.
            int port = 18000 + Environment.TickCount % 1000;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Answers exactly two requests, one per download below. Each body echoes the path with
            // non-ASCII letters so UTF-8 decoding is checked.
            var server = new Thread(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var ctx = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes("page " + ctx.Request.Url.AbsolutePath + " æøå");
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            });
            server.Start();
            try
            {
                Assert.Equal("page /a æøå", JWeb.GetWebPage("http://127.0.0.1:" + port + "/a"));
                string file = Path.Combine(Fixtures.Dir, "got.txt");
                File.Delete(file);
                // GetWebFile returns 0 when the download succeeds.
                Assert.Equal(0, JWeb.GetWebFile("http://127.0.0.1:" + port + "/b", file));
                Assert.Equal("page /b æøå", File.ReadAllText(file));
            }
            finally
            {
                // The join is bounded at five seconds so a stuck request cannot hold the test, and
                // the listener is closed either way.
                server.Join(5000);
                listener.Close();
            }
        }

        [Fact]
        public void AnimationPageAndSortBy()
        {
            // The argument 2 appears in the page as 500 next to the frame list, and jWebVideo.js
            // is written beside the page.
            JWeb.writeAnimHtml(new List<string> { "a.png", "b.png" }, Fixtures.Dir, "anim.htm", 2);
            Assert.Contains("[\"a.png\",\"b.png\"], true, 500", File.ReadAllText(Path.Combine(Fixtures.Dir, "anim.htm")));
            Assert.True(File.Exists(Path.Combine(Fixtures.Dir, "jWebVideo.js")));
            var items = new[] { Tuple.Create(1, "one"), Tuple.Create(2, "two"), Tuple.Create(3, "three") };
            // Items come out in the order of the key list. Key 7 matches nothing and item 2's key
            // is not listed, so only "three" and "one" remain.
            Assert.Equal(new[] { "three", "one" }, items.SortBy(new[] { 3, 1, 7 }, i => i.Item1).Select(i => i.Item2));
        }
    }
}
