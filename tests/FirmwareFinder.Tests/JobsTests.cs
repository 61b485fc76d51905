using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FirmwareFinderRewrite;
using FirmwareFinderRewrite.Properties;
using Xunit;
using static FirmwareFinder.Tests.TestEnvironment;

namespace FirmwareFinder.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel with each other, which matters here
    /// because they share Program.mainForm and Settings.Default.
    /// </summary>
    [Collection("Program")]
    public class JobsTests
    {
        static SettingsForm OpenSettings()
        {
            OnUi(() => Find<Button>(Program.mainForm, "settings_button").PerformClick());
            var form = OnUi(() => Application.OpenForms.OfType<SettingsForm>().Last());
            // The form fills its controls after it opens, so the test waits for the model list and
            // the timeout text before touching them.
            WaitFor(() => OnUi(() => form.models_combobox.Items.Count == 2 && form.timeout_textbox.Text != ""), "the loaded settings");
            return form;
        }

        [Fact]
        public void Settings_SavedOnCloseComeBackAfterARestart()
        {
            MainWindow();
            try
            {
                var form = OpenSettings();
                OnUi(() =>
                {
                    form.threads_combobox.SelectedIndex = 2;
                    form.models_combobox.SelectedItem = "TST-L09";
                    form.global_find_checkbox.Checked = true;
                    form.search_known_g_checkbox.Checked = true;
                    form.repeated_requests_checkbox.Checked = true;
                    form.error_logging_checkbox.Checked = true;
                    form.skip_founded_checkbox.Checked = true;
                    form.timeout_textbox.Text = "30";
                    form.proxy_port_textbox.Text = "9090";
                    // Closing the form is what stores the values; Reload below then reads them
                    // back from the saved config rather than from memory.
                    form.Close();
                });
                Settings.Default.Reload();
                var saved = Settings.Default;
                // Index 2 of the thread list is stored as the number 2, not as the count it shows,
                // which is why the reopened form shows "32".
                Assert.Equal(new object[] { 2, "TST-L09", true, true, true, true, true, 30, 9090 },
                    new object[] { saved.threads_count, saved.default_model, saved.global_find, saved.known_search, saved.repeated_request, saved.error_logging, saved.skip_founded, saved.request_timeout, saved.proxy_port });

                form = OpenSettings();
                OnUi(() =>
                {
                    Assert.Equal("32", form.threads_combobox.SelectedItem);
                    Assert.Equal("TST-L09", form.models_combobox.SelectedItem);
                    Assert.Equal("30", form.timeout_textbox.Text);
                    Assert.Equal("9090", form.proxy_port_textbox.Text);
                    Assert.True(form.skip_founded_checkbox.Checked && form.error_logging_checkbox.Checked && form.global_find_checkbox.Checked);
                    form.Close();
                });
            }
            finally
            {
                // Reset returns every setting to its default, so other tests do not inherit these
                // values.
                Settings.Default.Reset();
            }
        }

        [Fact]
        public void Update_CheckOffersTheServersVersionOnlyWhenItDiffers()
        {
            StartStandIn();
            string file = Path.Combine(FilesFolder, "current_version");
            Assert.Equal("1.0.0.0", Utils.GetFFVersion());
            try
            {
                Assert.Null(Utils.CheckUpdate(Utils.GetFFVersion()));
                File.WriteAllText(file, "1.0.0.0");
                Assert.Null(Utils.CheckUpdate(Utils.GetFFVersion()));
                File.WriteAllText(file, "2.0.0.0");
                Assert.Equal("2.0.0.0", Utils.CheckUpdate(Utils.GetFFVersion()));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Updater_ReplacesFilesFromTheServedZip()
        {
            StartStandIn();
            string dir = NewFolder("updater");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirmwareFinderUpdater.exe"), Path.Combine(dir, "FirmwareFinderUpdater.exe"), true);
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "old");
            Directory.CreateDirectory(Path.Combine(FilesFolder, "updates"));
            using (var zip = new ZipArchive(File.Create(Path.Combine(FilesFolder, "updates", "9.9.9.zip")), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("notes.txt").Open()))
                writer.Write("new");

            // The arguments follow OfferUpdate's form, a program file name and then a version, and
            // the version picks updates/9.9.9.zip.
            var updater = Process.Start(new ProcessStartInfo("mono", "FirmwareFinderUpdater.exe Absent.exe 9.9.9") { WorkingDirectory = dir, UseShellExecute = false });
            Assert.True(updater.WaitForExit(60000));
            Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "notes.txt")));
        }

        [Fact]
        public void DownloadManager_FetchesThePackageIntoTheWorkingFolder()
        {
            MainWindow();
            string target = Path.Combine(WorkFolder, "update.zip");
            // Removing an earlier download keeps a stale file from satisfying the wait below.
            File.Delete(target);
            OnUi(() => Find<Button>(Program.mainForm, "download_manager_button").PerformClick());
            var form = OnUi(() => Application.OpenForms.OfType<DownloadManagerForm>().Last());
            // Without a link the click says why and adds nothing.
            form.BeginInvoke(new Action(() => Find<Button>(form, "download_manger_download_button").PerformClick()));
            CloseMessage("the missing link's message");
            OnUi(() =>
            {
                form.download_manger_link_textbox.Text = PhoneUrl + "v20200/f1/full/update.zip";
                Find<Button>(form, "download_manger_download_button").PerformClick();
            });
            Assert.Equal("/p3/s15/G1001/g104/v20200/f1/full/update.zip\n\r Size : 0.04MB", OnUi(() => Find<ListBox>(form, "download_manger_listbox").Items[0].ToString()));

            byte[] expected = File.ReadAllBytes(StubFile("v20200/f1/full/update.zip"));
            WaitFor(() =>
            {
                // ReadAllBytes throws while the file is missing or still held by the download, and
                // FileNotFoundException is an IOException, so both count as not ready.
                try { return File.ReadAllBytes(target).SequenceEqual(expected); }
                catch (IOException) { return false; }
            }, "the downloaded file", 180);
            // "Download ended" shows in a message box of the download thread, which keeps the
            // other windows disabled until it closes.
            CloseMessage("the end message");
            OnUi(() => form.Close());
        }

        static void CloseMessage(string what)
        {
            Form message = null;
            // Message boxes are found by type name among the open forms; the lambda stores the
            // match in message for the close step.
            WaitFor(() => (message = OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.GetType().Name.Contains("MessageBox")))) != null, what);
            // The box is closed on its own thread through Invoke, and the second wait confirms it
            // has left the open forms.
            message.Invoke(new Action(message.Close));
            WaitFor(() => OnUi(() => !Application.OpenForms.Cast<Form>().Contains(message)), what + " to close");
        }

        [Fact]
        public void ErrorLog_AppendsOnlyWhileTheSettingIsOn()
        {
            string log = Path.Combine(Directory.GetCurrentDirectory(), "error.log");
            File.Delete(log);
            try
            {
                Settings.Default.error_logging = false;
                Logger.e("off");
                // While the setting is off, Logger.e writes nothing, so no file is created.
                Assert.False(File.Exists(log));
                Settings.Default.error_logging = true;
                Logger.e("first");
                Logger.e("second");
                // Each entry is written as "E :: text ::" with no separator, and both calls land
                // in the same file.
                Assert.Contains("E :: first ::E :: second ::", File.ReadAllText(log));
            }
            finally
            {
                // Only the in-memory value is switched back; nothing is saved to the config.
                Settings.Default.error_logging = false;
            }
        }
    }
}
