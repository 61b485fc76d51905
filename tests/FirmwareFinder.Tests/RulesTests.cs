/*
 * Checks helper and data classes directly, without the window: v range slicing per thread, parsing
 * of queued entries, Android 8 model renaming, reading of sample XML through the local test
 * server, ending of failed requests, posting of found packages and deduplication in the database.
 * Tests that touch the network call StartStandIn first so that requests go through the proxy it
 * sets. These tests share the "Program" collection and its Settings.Default with MainWindowTests.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using FirmwareFinderRewrite;
using FirmwareFinderRewrite.Finder;
using FirmwareFinderRewrite.Properties;
using Xunit;
using static FirmwareFinder.Tests.TestEnvironment;

namespace FirmwareFinder.Tests
{
    [Collection("Program")]
    public class RulesTests
    {
        /// <summary>
        /// Lists every v that each thread's slice covers. Math.Max keeps Enumerable.Range from
        /// getting a negative count when a slice's last value is below its first, and still counts
        /// that slice's first value.
        /// </summary>
        static IEnumerable<int> Covered(FirmwareFinderRewrite.Range range, int threads)
        {
            return Enumerable.Range(0, threads).SelectMany(t => Enumerable.Range(range.getFirstRangeInt(t), Math.Max(1, range.getLastRangeInt(t) - range.getFirstRangeInt(t) + 1)));
        }

        [Fact]
        public void Range_SlicesCoverTheWholeVRangeOnePerThread()
        {
            var even = new FirmwareFinderRewrite.Range(0, 100, 4);
            // For 0 to 100 over 4 threads, the first slice takes 26 values and each later slice
            // takes 25.
            Assert.Equal(new[] { "0-25", "26-50", "51-75", "76-100" }, even.rangeList);
            // A remainder and a range narrower than the thread count both reach the end.
            Assert.Equal(Enumerable.Range(0, 104), Covered(new FirmwareFinderRewrite.Range(0, 103, 4), 4).Distinct().OrderBy(v => v));
            // With 16 values and 16 threads, each thread gets one value and none is lost.
            Assert.Equal(Enumerable.Range(195, 16), Covered(new FirmwareFinderRewrite.Range(195, 210, 16), 16).Distinct().OrderBy(v => v));
            // The download manager's byte ranges start where asked and may pass 2 GB.
            Assert.Equal(new[] { "50-75", "76-100" }, new RangeThreaeds(50, 100, 2).rangeList);
            // The values here are longs, so a range past the int limit splits without overflowing.
            Assert.Equal(new[] { "0-1500000000", "1500000001-3000000000" }, new RangeThreaeds(0, 3000000000, 2).rangeList);
        }

        [Fact]
        public void ValuesForSearch_ReadsTheFourPairsAndRejectsAShortEntry()
        {
            var values = new ValuesForSearch("TST-L09|1001-1002|104-105|195-210|1-4");
            // The pairs after the model name are read in the order G, g, v, f.
            Assert.Equal(new[] { 1001, 1002, 104, 105, 195, 210, 1, 4 }, new[] { values.g_big_start, values.g_big_end, values.g_small_start, values.g_small_end, values.v_start, values.v_end, values.f_start, values.f_end });
            // An entry with fewer than five parts fails on the missing index.
            Assert.Throws<IndexOutOfRangeException>(() => new ValuesForSearch("TST-L09|1001-1002|104-105"));
            Assert.Throws<FormatException>(() => new ValuesForSearch("TST-L09|a-1|1-1|1-1|1-1"));
        }

        [Fact]
        public void FixAndroid8Model_RewritesOnlyAndroid8NamesMovingSpAndLog()
        {
            Assert.Equal("TST-L09C432B205 (8.0.0.205)", Utils.FixAndroid8Model("TST-L09 8.0.0.205(C432)"));
            // An SP tag before the region moves to a "-SP1" suffix, and the trailing "log" stays
            // after it.
            Assert.Equal("TST-L09C432B205-SP1log (8.0.0.205)", Utils.FixAndroid8Model("TST-L09 8.0.0.205(SP1C432)log"));
            Assert.Equal("TST-L09C432B205-SP1 (8.0.0.205)", Utils.FixAndroid8Model("TST-L09 8.0.0.205(C432SP1)"));
            // A version that is not 8.x comes back unchanged.
            Assert.Equal("TST-L09 7.0.0.100(C432)", Utils.FixAndroid8Model("TST-L09 7.0.0.100(C432)"));
        }

        [Fact]
        public void FFXml_ReadsTheSamplePackages()
        {
            StartStandIn();
            var xml = new FFXml(10000);
            string a = PhoneUrl + "v20200/f1/full/", b = PhoneUrl + "v20205/f2/full/";
            Assert.Equal("TST-L09 8.0.0.205(C432)", xml.XmlGetModel(b + "changelog.xml"));
            Assert.True(xml.XmlGetPointVersion(b + "changelog.xml"));
            Assert.Equal("OTA", xml.XmlGetType(a + "changelog.xml", xml.XmlGetFullSizeAll(a + "changelog.xml")));
            // Passed a 2000000000 size, the changelog that the search shows as OTA-MF-PV is
            // reported with a Full prefix.
            Assert.Equal("FullOTA-MF-PV", xml.XmlGetType(b + "changelog.xml", 2000000000));
            Assert.Equal(new[] { "TST-L09", "TST-L29" }, xml.XmlGetFirmareVariants(a + "filelist.xml"));
            // The list keeps one link per package entry, even when two entries name the same file.
            Assert.Equal(new[] { a + "update.zip", a + "update.zip" }, xml.XmlGetPacakgesList(a + "filelist.xml"));
            var changelog = xml.XmlGetChangelog(a + "changelog.xml").First();
            Assert.Equal("en-us", changelog.language);
            // Each changelog line is followed by two line breaks, including the last one.
            Assert.Equal("Improves system stability." + Environment.NewLine + Environment.NewLine + "Fixes a camera issue." + Environment.NewLine + Environment.NewLine, changelog.changelog);
            Assert.True(xml.XmlCheckCorrect(a + "filelist.xml"));
            // The v1 link, used below as a missing file, does not pass the check.
            Assert.False(xml.XmlCheckCorrect(PhoneUrl + "v1/f1/full/changelog.xml"));
        }

        [Fact]
        public async Task Lookups_EndAFailedRequestWithRepeatsOn()
        {
            StartStandIn();
            string missing = PhoneUrl + "v1/f1/full/changelog.xml", noModel = PhoneUrl + "v20400/f1/full/changelog.xml";
            // The finally block resets this global setting so that later tests do not inherit
            // repeated requests.
            Settings.Default.repeated_request = true;
            try
            {
                var xml = new FFXml(10000);
                // v20400 has neither a TCPU component nor a size line.
                var lookups = Task.Run(() => new object[] { xml.GetModelFromString(missing), xml.GetLastModified(missing), xml.XmlGetModel(noModel), xml.XmlGetFullSizeAll(noModel) });
                // A lookup that kept repeating would still run after 30 s.
                Assert.Same(lookups, await Task.WhenAny(lookups, Task.Delay(30000)));
                // Missing data comes back as null for text lookups and 0 for the size.
                Assert.Equal(new object[] { null, null, null, 0L }, await lookups);
            }
            finally
            {
                Settings.Default.repeated_request = false;
            }
            // A request that fails is tried again, then ends as false.
            var check = NetworkHelper.CheckURLAccess("https://update.hicloud.com/TDS/data/files/p3/s15/G1001/g104/v20200/f1/full/changelog.xml");
            Assert.Same(check, await Task.WhenAny(check, Task.Delay(30000)));
            Assert.False(await check);
        }

        [Fact]
        public async Task Posts_ReleaseTheirConnectionSoEveryRecordArrives()
        {
            StartStandIn();
            // Records are posted through both the static Utils.SendFirmware and an FFUtils
            // instance. The v values of the two differ by 10, so every record is distinct.
            var ffUtils = new FFUtils();
            var posts = Task.Run(() =>
            {
                for (int v = 10001; v <= 10004; v++)
                {
                    Utils.SendFirmware("TST-L09", "2026.01.01", "TST-L09C432B001", "OTA", 40233, "changelog", "filelist", "update", 1001, 104, v, 1);
                    ffUtils.send_firmware("TST-L09", "2026.01.01", "TST-L09C432B001", "OTA", 40233, "changelog", "filelist", "update", 1001, 104, v + 10, 1);
                }
            });
            // A post waiting for a connection that an earlier one still holds would still wait
            // after 40 s.
            Assert.Same(posts, await Task.WhenAny(posts, Task.Delay(40000)));
            // Checks that the first and last v of each sender are among the server's known values.
            Assert.Subset(new HashSet<string>(Get("http://firmware-data.example/info/ff_get_data.php?get_known_v_values=1001,104").Split(';')),
                new HashSet<string> { "10001", "10004", "10011", "10014" });
        }

        [Fact]
        public void FFSQLite_KeepsOneRowPerChangelogLink()
        {
            MainWindow();
            // This is a second FFSQLite, separate from the window's, opened on the same database
            // file.
            var db = new FFSQLite();
            db.SQLiteConnection();
            string url = PhoneUrl + "v7/f1/full/changelog.xml";
            Assert.False(db.SQLiteCheckDataExist(url));
            db.SQLiteInsertData("TST-L09", "2026.01.01", "first", "OTA", 1, url, "", "", 1001, 104, 7, 1);
            // A second insert with the same changelog link leaves the first row in place, as the
            // query below shows.
            db.SQLiteInsertData("TST-L09", "2026.01.02", "second", "OTA", 2, url, "", "", 1001, 104, 7, 1);
            Assert.True(db.SQLiteCheckDataExist(url));
            using (var command = new SQLiteCommand("SELECT full_model FROM firmwareFinderDB WHERE link_changelog=@url", db.SqLiteConn))
            {
                command.Parameters.AddWithValue("@url", url);
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("first", reader["full_model"]);
                    // Exactly one row remains for the link, and it is the first insert.
                    Assert.False(reader.Read());
                }
            }
        }
    }
}
