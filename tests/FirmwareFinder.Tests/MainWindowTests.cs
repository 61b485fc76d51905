/*
 * Drives the one shared main window from test threads, running each control access on its UI
 * thread through OnUi and polling with WaitFor, to check startup, model choosing and firmware
 * searches. Every test gets the same MainForm, SQLite database and Settings.Default, so rows,
 * queued entries and settings persist from one test to the next. Each test therefore first clears
 * the state it depends on. Search queues entries, presses start and waits for the end. FoundV then
 * waits for a number of result rows and returns their v values in sorted order.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FirmwareFinderRewrite;
using FirmwareFinderRewrite.Properties;
using Xunit;
using static FirmwareFinder.Tests.TestEnvironment;

namespace FirmwareFinder.Tests
{
    /// <summary>
    /// Sharing the "Program" collection makes these tests run one at a time with RulesTests, never
    /// alongside them, because they all use the same window and settings.
    /// </summary>
    [Collection("Program")]
    public class MainWindowTests
    {
        /// <summary>
        /// Returns the cell values in column order. The tests use index 5 as the changelog link and
        /// index 10 as v.
        /// </summary>
        static object[] RowValues(DataGridViewRow row)
        {
            return row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value).ToArray();
        }

        [Fact]
        public void Start_OpensDatabaseShowsStoredFirmwareAndQueuesTheDefaultModel()
        {
            // The first call opens the window and queues the default model. Later calls return
            // that same window.
            MainForm window = MainWindow();
            // The database file is created in the working folder that MainWindow made current
            // before opening the window.
            Assert.True(File.Exists(Path.Combine(WorkFolder, "finderDB.db")));
            // The default window is the stand-in's max v (20190) minus 5000 to plus 1500.
            Assert.Equal("DEM-L29|1002-1002|110-110|15190-21690|1-4", QueuedAtStart);

            string url = PhoneUrl + "v1/f1/full/changelog.xml";
            window.sqLite.SQLiteInsertData("TST-L09", "2026.02.03", "TST-L09C432B001", "OTA", 123, url, "filelist", "update", 1001, 104, 1, 1);
            var tabs = Find<TabControl>(window, "main_tabcontrol");
            // The grid is read only after the tab control moves to the first tab and back to the
            // second, once the row has been inserted.
            OnUi(() => tabs.SelectedIndex = 0);
            OnUi(() => tabs.SelectedIndex = 1);

            // Single fails if the inserted link is missing or shows up twice, so it also checks
            // that the row was not duplicated.
            var row = OnUi(() => window.found_firmware_datagridview.Rows.Cast<DataGridViewRow>().Select(RowValues)
                .Single(values => url.Equals(values[5])));
            // The size comes back as a long and G, g, v and f come back as strings, even though
            // they were inserted as ints.
            Assert.Equal(new object[] { "TST-L09", "2026.02.03", "TST-L09C432B001", "OTA", 123L, url, "filelist", "update", "1001", "104", "1", "1" }, row);
        }

        [Fact]
        public void ChooseModel_QueuesSuitableModelsAndAllPairsWithTheOverriddenWindow()
        {
            MainForm window = MainWindow();
            // The queue is emptied so that the assertions see only the entries the chooser adds.
            OnUi(() => window.manage_search_checkedlistbox.Items.Clear());
            OnUi(() => window.choose_model_button.PerformClick());
            // The chooser that was just opened is the last form in the open list.
            var chooser = OnUi(() => Application.OpenForms.OfType<ChooseModelForm>().Last());
            var models = Find<ListBox>(chooser, "models_listbox");
            WaitFor(() => OnUi(() => models.Items.Count == 2), "the known models");

            OnUi(() =>
            {
                // A click off any item changes nothing.
                Click(models);
                Assert.Equal("", Find<TextBox>(chooser, "find_model_textbox").Text);
                Find<TextBox>(chooser, "find_model_textbox").Text = "DEM";
                // Typing a prefix selects the first model that matches.
                Assert.Equal("DEM-L29", models.SelectedItem);
                Find<TextBox>(chooser, "find_model_textbox").Text = "TST-L09";
                Find<TextBox>(chooser, "minimal_v_textbox").Text = "20195";
                Find<TextBox>(chooser, "maximal_v_textbox").Text = "20210";
                // Minimal f is left empty and the queued entry still reads 1-2, so f starts at 1
                // when that box is empty.
                Find<TextBox>(chooser, "maximal_f_textbox").Text = "2";
                chooser.add_by_type_button.PerformClick();
            });
            // The main window's button takes the chosen model's name once the entry has been
            // added.
            WaitFor(() => OnUi(() => window.choose_model_button.Text == "TST-L09"), "the chosen model on the button");
            Assert.Equal(new[] { "TST-L09|1001-1001|104-104|20195-20210|1-2" },
                OnUi(() => window.manage_search_checkedlistbox.Items.Cast<object>().Select(item => item.ToString()).ToArray()));

            // A non-numeric override adds nothing.
            OnUi(() =>
            {
                Find<TextBox>(chooser, "minimal_v_textbox").Text = "v20195";
                // This click happens while the minimal v box holds "v20195". The count check at
                // the next wait shows that it queued nothing.
                Find<Button>(chooser, "choose_model_add_all_button").PerformClick();
                Find<TextBox>(chooser, "minimal_v_textbox").Text = "20195";
            });
            // The same click, now with numeric boxes, adds one entry per known pair, each using
            // the overridden v and f window.
            OnUi(() => Find<Button>(chooser, "choose_model_add_all_button").PerformClick());
            WaitFor(() => OnUi(() => window.manage_search_checkedlistbox.Items.Count) == 3, "the added pairs");
            Assert.Equal(new[] { "TST-L09|1001-1001|104-104|20195-20210|1-2", "1|1001-1001|104-104|20195-20210|1-2", "2|1002-1002|110-110|20195-20210|1-2" },
                OnUi(() => window.manage_search_checkedlistbox.Items.Cast<object>().Select(item => item.ToString()).ToArray()));
            // The chooser is closed so that later tests do not find it among the open forms.
            OnUi(() => chooser.Close());
        }

        /// <summary>
        /// Queues the entries, checked, presses start and waits until the search has ended.
        /// </summary>
        static MainForm Search(int threadsIndex, bool skipFounded, params string[] entries)
        {
            MainForm window = MainWindow();
            // These settings are global, and they stay in effect for every later test.
            Settings.Default.threads_count = threadsIndex;
            Settings.Default.skip_founded = skipFounded;
            OnUi(() =>
            {
                // Clearing finderParallel makes the wait below depend on the search started here,
                // not on one left from an earlier test.
                window.finderParallel = null;
                window.search_firmware_datagridview.Rows.Clear();
                window.manage_search_checkedlistbox.Items.Clear();
                foreach (string entry in entries)
                    window.manage_search_checkedlistbox.Items.Add(entry, true);
                window.start_button.PerformClick();
            });
            // A search over several g values has ended when its constructor returns.
            bool large = entries.Select(entry => new ValuesForSearch(entry)).Any(values => values.g_small_start != values.g_small_end);
            // A single-g search is done once DoWorkMainSetterGetter turns false, and it gets up to
            // 180 s.
            WaitFor(() => window.finderParallel != null && (large || !window.finderParallel.DoWorkMainSetterGetter), "the end of the search", 180);
            return window;
        }

        static int[] FoundV(MainForm window, int count)
        {
            // Waits for at least count rows. The v values are sorted so that the order in which
            // workers add rows does not matter.
            WaitFor(() => OnUi(() => window.search_firmware_datagridview.Rows.Count) >= count, count + " found packages");
            return OnUi(() => window.search_firmware_datagridview.Rows.Cast<DataGridViewRow>().Select(row => (int)row.Cells[10].Value).OrderBy(v => v).ToArray());
        }

        [Fact]
        public void Search_FindsThePackagesShowsStoresAndPostsThem()
        {
            MainWindow();
            // The counter is read before the search so its growth can be checked afterwards.
            int foundBefore = OnUi(() => int.Parse(Program.mainForm.found_firmware_counter_label.Text));
            // The window queued for TST-L09 when the override boxes are left empty.
            MainForm window = Search(1, false, "TST-L09|1001-1001|104-104|15190-21690|1-4");
            WaitFor(() => OnUi(() => window.search_firmware_datagridview.Rows.Count) == 3, "three found packages");

            var rows = OnUi(() => window.search_firmware_datagridview.Rows.Cast<DataGridViewRow>().Select(RowValues).OrderBy(values => (int)values[10]).ToList());
            string a = PhoneUrl + "v20200/f1/full/", b = PhoneUrl + "v20205/f2/full/";
            // Rows are sorted by v, so rows[1] is v20200 and rows[2] is v20205.
            Assert.Equal(20190, rows[0][10]);
            // The size is the length of the single update.zip served for v20200.
            Assert.Equal(new object[] { "TST-L09", rows[1][1], "TST-L09C432B200,TST-L29C432B200", "OTA", new FileInfo(StubFile("v20200/f1/full/update.zip")).Length,
                a + "changelog.xml", a + "filelist.xml", a + "update.zip", 1001, 104, 20200, 1 }, rows[1]);
            // For v20205 the model name is rewritten into its Android 8 form, and the size is the
            // sum of its two packages.
            Assert.Equal(new object[] { "TST-L09", rows[2][1], "TST-L09C432B205 (8.0.0.205)", "OTA-MF-PV",
                new FileInfo(StubFile("v20205/f2/full/update.zip")).Length + new FileInfo(StubFile("v20205/f2/full/update_data_public.zip")).Length,
                b + "changelog.xml", b + "filelist.xml", b + "update.zip", 1001, 104, 20205, 2 }, rows[2]);
            // The date column is checked only for its shape, four digits, two digits and two
            // digits.
            Assert.Matches(@"^\d{4}\.\d\d\.\d\d$", (string)rows[1][1]);

            // Waits until the server's list of known v values for G1001, g104 contains both found
            // packages.
            WaitFor(() => Get("http://firmware-data.example/info/ff_get_data.php?get_known_v_values=1001,104").Split(';').Intersect(new[] { "20200", "20205" }).Count() == 2,
                "the packages on the community server");
            // Each package is stored before it is posted.
            Assert.True(window.sqLite.SQLiteCheckDataExist(a + "changelog.xml") && window.sqLite.SQLiteCheckDataExist(b + "changelog.xml"));
            OnUi(() =>
            {
                Assert.Equal(foundBefore + 3, int.Parse(window.found_firmware_counter_label.Text));
                Assert.Equal("0", window.threads_counter_label.Text);
                Assert.Equal(window.search_progressbar.Maximum, window.search_progressbar.Value);
                // The label still shows the last G and g searched once the search has ended.
                Assert.Equal("G: 1001, g: 104", window.current_search_value_label.Text);
                Assert.True(int.Parse(window.itteration_counter_label.Text) >= 16 * 4);
            });
        }

        [Fact]
        public void Search_SkipsVValuesTheServerKnows()
        {
            // With skip_founded on, the test expects none of v 20189 to 20191 to be fetched or
            // shown.
            MainForm window = Search(0, true, "TST-L09|1001-1001|104-104|20189-20191|1-1");
            Assert.Equal(0, OnUi(() => window.search_firmware_datagridview.Rows.Count));
        }

        [Fact]
        public void Search_RunsEveryEntryAndEveryGPair()
        {
            // Two entries on one thread: the second starts when the first has ended, and runs to
            // its end.
            Assert.Equal(new[] { 20200, 20205 }, FoundV(Search(0, false, "TST-L09|1001-1001|104-104|20199-20201|1-1", "TST-L09|1001-1001|104-104|20000-20205|2-2"), 2));
            // An entry over two g values runs one batch per pair.
            Assert.Equal(new[] { 20200 }, FoundV(Search(0, false, "TST-L09|1001-1001|104-105|20199-20201|1-1"), 1));

            // The search over a G, g, v and f range, as its own constructor runs it.
            MainForm window = MainWindow();
            OnUi(() => window.search_firmware_datagridview.Rows.Clear());
            // The constructor runs the search itself. The result still reaches the main window's
            // grid.
            new FinderParallel(1, 10, 1001, 1001, 104, 104, 20204, 20206, 1, 2);
            Assert.Equal(new[] { 20205 }, FoundV(window, 1));
        }

        [Fact]
        public void Search_PausesResumesAndStops()
        {
            MainForm window = MainWindow();
            Settings.Default.threads_count = 0;
            Settings.Default.skip_founded = false;
            OnUi(() =>
            {
                window.finderParallel = null;
                window.manage_search_checkedlistbox.Items.Clear();
                // The v range is wide enough that the search is still running while it is paused
                // and resumed.
                window.manage_search_checkedlistbox.Items.Add("TST-L09|1001-1001|104-104|1000-900000|1-4", true);
                window.start_button.PerformClick();
            });
            WaitFor(() => OnUi(() => window.threads_counter_label.Text) == "1", "the running worker");
            System.Func<long> iterations = () => OnUi(() => long.Parse(window.itteration_counter_label.Text));

            OnUi(() => Find<Button>(window, "pause_button").PerformClick());
            Assert.True(window.finderParallel.IsPausedSetterGetter);
            // The wait lets iterations already in progress finish before the count is taken.
            System.Threading.Thread.Sleep(500);
            long paused = iterations();
            System.Threading.Thread.Sleep(1000);
            // The count must stay the same over a further second while paused.
            Assert.Equal(paused, iterations());

            // A second press of the pause button resumes the search.
            OnUi(() => Find<Button>(window, "pause_button").PerformClick());
            Assert.False(window.finderParallel.IsPausedSetterGetter);
            WaitFor(() => iterations() > paused, "the resumed search");

            // Pressing start while a search runs stops it and clears DoWorkMainSetterGetter.
            OnUi(() => window.start_button.PerformClick());
            Assert.False(window.finderParallel.DoWorkMainSetterGetter);
            WaitFor(() => OnUi(() => window.threads_counter_label.Text) == "0", "the stopped worker");
        }
    }
}
