/*
 * Checks the DataAccess helpers against small in-memory tables and against XML files at the fixed
 * database and settings paths. Every table here holds IDs and rankings as strings, so each number
 * the helpers return has to be parsed from text. The file tests write, read and then delete one
 * file, so each step depends on the one before.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace Concord.Tests
{
    /// <summary>
    /// The code reads fixed Windows paths; on Linux each is one file name in the working folder,
    /// so the tests write the files under those exact names. One class keeps them sequential.
    /// </summary>
    public class DataAccessTests
    {
        private const string DATABASE = @"C:\ConcordXML\Database\Concord.xml";
        private const string SETTINGS = @"C:\ConcordXML\Database\Settings.xml";

        /// <summary>
        /// Row arrays map to the ID, FileLocation and Ranking columns in that order.
        /// </summary>
        private static DataTable programs(params string[][] rows)
        {
            DataTable dt = new DataTable("Data");
            dt.Columns.Add("ID", typeof(string));
            dt.Columns.Add("FileLocation", typeof(string));
            dt.Columns.Add("Ranking", typeof(string));
            foreach (string[] row in rows)
            {
                dt.Rows.Add(row);
            }
            return dt;
        }

        [Fact]
        public void getLastIDIsOneMoreThanTheLastRowsID()
        {
            // The expected 42 is the last row's ID 41 plus one, not the largest ID 50, so row
            // order decides the result. An empty table gives 0.
            Assert.Equal(42, DataAccess.getLastID(programs(new[] { "50", "a", "0" }, new[] { "41", "b", "0" })));
            Assert.Equal(0, DataAccess.getLastID(programs()));
        }

        [Fact]
        public void checkIfItemExistsAndgetLastRankingNeedExactlyOneMatch()
        {
            // The rows cover a single match, an apostrophe in a path, two rows sharing one path,
            // and a ranking that is not a number.
            DataTable dt = programs(
                new[] { "0", @"C:\Apps\a.exe", "7" },
                new[] { "1", @"C:\O'Neil\b.exe", "3" },
                new[] { "2", @"C:\Apps\dup.exe", "1" },
                new[] { "3", @"C:\Apps\dup.exe", "2" },
                new[] { "4", @"C:\Apps\bad.exe", "x" });

            Assert.True(DataAccess.checkIfItemExists(@"C:\Apps\a.exe", dt));
            Assert.True(DataAccess.checkIfItemExists(@"C:\O'Neil\b.exe", dt));
            Assert.False(DataAccess.checkIfItemExists(@"C:\Apps\none.exe", dt));
            // Two matching rows count as not existing, so only an exact single match is found.
            Assert.False(DataAccess.checkIfItemExists(@"C:\Apps\dup.exe", dt));

            Assert.Equal(7, DataAccess.getLastRanking(@"C:\Apps\a.exe", dt));
            Assert.Equal(3, DataAccess.getLastRanking(@"C:\O'Neil\b.exe", dt));
            // No match, two matches and the ranking x all give 0 instead of throwing.
            Assert.Equal(0, DataAccess.getLastRanking(@"C:\Apps\none.exe", dt));
            Assert.Equal(0, DataAccess.getLastRanking(@"C:\Apps\dup.exe", dt));
            Assert.Equal(0, DataAccess.getLastRanking(@"C:\Apps\bad.exe", dt));
        }

        [Fact]
        public void getConcordDataReadsTheTableTheProgramWrites()
        {
            programs(new[] { "0", @"C:\Apps\a.exe", "7" }, new[] { "1", @"C:\ConcordXML", "0" }).WriteXml(DATABASE);

            DataTable dt = DataAccess.getConcordData();

            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(@"C:\ConcordXML", dt.Rows[1]["FileLocation"]);

            // A missing database throws its own error, which the start-up turns into the backup copy.
            File.Delete(DATABASE);
            // Once the file is deleted, the read must throw instead of returning an empty table.
            Assert.Throws<FileNotFoundException>(() => DataAccess.getConcordData());
        }

        [Fact]
        public void getConcordSettingsReadsWrittenAndShippedSettings()
        {
            DataTable written = new DataTable("Settings");
            written.Columns.Add("UserID", typeof(string));
            written.Columns.Add("MainGroup", typeof(string));
            written.Rows.Add("Jordan", "Internet");
            written.WriteXml(SETTINGS);
            Assert.Equal("Internet", DataAccess.getConcordSettings().Select("UserID = 'Jordan'")[0]["MainGroup"]);

            // Overwrite is true because the previous step left a file at SETTINGS.
            File.Copy("Settings.xml", SETTINGS, true);
            DataRow[] rows = DataAccess.getConcordSettings().Select("UserID = 'Jordan'");
            Assert.Single(rows);
            // Each listed column must hold a non-empty value. A missing column would make the
            // indexer throw and fail the test too.
            string[] saved = { "UserID", "MainGroup", "SubGroup", "ShowAll", "Ranking", "MouseOver", "MouseClick", "DelConfirm", "LnkKeep", "LnkBackup" };
            foreach (string column in saved)
            {
                Assert.NotEqual(string.Empty, rows[0][column].ToString());
            }

            // Unlike a missing database, a missing settings file gives null and does not throw.
            File.Delete(SETTINGS);
            Assert.Null(DataAccess.getConcordSettings());
        }
    }
}
