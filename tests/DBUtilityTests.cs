/*
 * Tests the query builders and the SQLite database wrapper. QueryTests compares the SQL text that
 * SqlQuery and SQLiteQuery render for chained calls, showing where quoting, string prefixes and
 * LIKE concatenation differ. SQLiteDbTests runs commands, parameters, paging and a reader against
 * a fresh temporary database file that Dispose deletes.
 */
using System;
using System.Data;
using System.IO;
using alrevan.DBUtility;
using Xunit;

namespace alrevan.Tests
{
    public class QueryTests
    {
        [Fact]
        public void SqlQueryJoinsComparisonsWithAndOrAndBrackets()
        {
            IQuery query = new SqlQuery()
                .Equal("Name", "O'Neil").And().Gt("ViewCount", 3).And().Lt("ViewCount", 9)
                .And().BracketBegin().Is("UserID", null).Or().IsNot("Email", null).BracketEnd()
                .And().NotEqual("Enabled", true);
            // SqlQuery doubles the apostrophe and prefixes strings with N, renders a null
            // comparison as IS NULL or IS NOT NULL, and writes a true bool as 1.
            Assert.Equal("Name = N'O''Neil' AND ViewCount > 3 AND ViewCount < 9 AND (UserID IS NULL OR Email IS NOT NULL) AND Enabled != 1", query.ToString());
        }

        [Fact]
        public void AndOrOnAnEmptyQueryAddNothing()
        {
            // And and Or on an empty query are dropped, so the first condition starts the text.
            Assert.Equal("PostID = 1", new SQLiteQuery().And().Or().Equal("PostID", 1).ToString());
        }

        [Fact]
        public void InListsEncodeEachValue()
        {
            Assert.Equal("ID IN (1,2,3) AND Name NOT IN ('a','b')",
                new SQLiteQuery().In("ID", new[] { 1, 2, 3 }).And().NotIn("Name", new[] { "a", "b" }).ToString());
            // A QueryText is inserted as raw SQL inside the brackets.
            Assert.Equal("ID IN (SELECT 1)", new SqlQuery().In("ID", new QueryText("SELECT 1")).ToString());
        }

        [Fact]
        public void EmptyStringsDatesAndGuidsAreQuoted()
        {
            // SQLiteQuery quotes an empty string as '' with no N prefix and writes a DateTime as
            // quoted year-month-day hour:minute:second text.
            Assert.Equal("Name = '' AND PostDate > '2026-01-02 03:04:05'",
                new SQLiteQuery().Equal("Name", "").And().Gt("PostDate", new DateTime(2026, 1, 2, 3, 4, 5)).ToString());
            Assert.Equal("Name != N'' AND Key = N'00000000-0000-0000-0000-000000000000'", new SqlQuery().NotEqual("Name", "").And().Equal("Key", Guid.Empty).ToString());
        }

        [Fact]
        public void LikeFollowsTheProvider()
        {
            // SqlQuery joins the wildcards with +, SQLiteQuery with ||.
            Assert.Equal("Title LIKE N'%' + N'x' + N'%' AND Title NOT LIKE N'%' + N'y' + N'%'",
                new SqlQuery().Like("Title", "x").And().NotLike("Title", "y").ToString());
            Assert.Equal("Title LIKE '%' || 'x' || '%' AND Title NOT LIKE '%' || 'y' || '%'",
                new SQLiteQuery().Like("Title", "x").And().NotLike("Title", "y").ToString());
        }
    }

    public class SQLiteDbTests : IDisposable
    {
        /// <summary>
        /// A new file name per test instance keeps runs apart; Dispose removes the file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "alrevan-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void RunsCommandsWithParametersAndPages()
        {
            using (IDb db = new SQLiteDb("Data Source=" + file))
            {
                db.ExecuteNonQuery("CREATE TABLE t (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name NVARCHAR(50), Enabled BIT)");
                for (int i = 1; i <= 5; i++)
                    Assert.Equal(1, db.ExecuteNonQuery("INSERT INTO t (Name, Enabled) VALUES ({0}, {1})", "n" + i, i % 2 == 1));
                // Identity reads back the last inserted ID, 5 after five inserts.
                Assert.Equal(5L, Convert.ToInt64(db.ExecuteScalar(db.Identity)));
                // The named parameter carries the apostrophe unchanged through the UPDATE and
                // SELECT in one batch.
                Assert.Equal("n'3", db.ExecuteScalar("UPDATE t SET Name = @Name WHERE ID = 3;SELECT Name FROM t WHERE ID = 3", db.CreateParameter("Name", "n'3")));

                int recordCount = 0;
                // The filter matches Enabled rows 1, 3 and 5 plus any name holding an apostrophe,
                // which is row 3 again, so recordCount is 3; with page size 2 in descending order,
                // page 1 is 5 and 3 and page 2 holds only ID 1.
                DataTable page = db.GetPage(ref recordCount, "t", "ORDER BY ID DESC", 2, 2, new SQLiteQuery().Equal("Enabled", true).Or().Like("Name", "'"), "ID,Enabled");
                Assert.Equal(3, recordCount);
                Assert.Single(page.Rows);
                Assert.Equal(1L, Convert.ToInt64(page.Rows[0]["ID"]));
                Assert.True((bool)page.Rows[0]["Enabled"]);
                // Ascending with page size 2, page 3 starts at ID 5.
                Assert.Equal(5L, Convert.ToInt64(db.GetPage("t", "ORDER BY ID", 2, 3).Rows[0]["ID"]));

                using (IDataReader reader = db.ExecuteReader("SELECT Name FROM t WHERE ID = {0}", 2))
                {
                    Assert.True(reader.Read());
                    Assert.Equal("n2", reader.GetString("Name"));
                }
                // Name returns the Data Source path.
                Assert.Equal(file, db.Name);
            }
        }
    }
}
