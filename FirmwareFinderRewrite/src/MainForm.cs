using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FirmwareFinderRewrite.Properties;

namespace FirmwareFinderRewrite
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Both grids take their values in this order, as FFSQLite.SQLiteViewFound and
        /// FinderParallel.add_found_firmware add them.
        /// </summary>
        private static readonly string[] firmwareColumns = { "Model", "Date", "Firmware", "Type", "Size", "Changelog", "Filelist", "Update", "G", "g", "v", "f" };

        public FFSQLite sqLite;
        internal FinderParallel finderParallel;

        public MainForm()
        {
            InitializeComponent();
            foreach (string column in firmwareColumns)
            {
                search_firmware_datagridview.Columns.Add(column, column);
                found_firmware_datagridview.Columns.Add(column, column);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            sqLite = new FFSQLite();
            sqLite.SQLiteConnection();
            sqLite.SQLiteViewFound();
            if (Settings.Default.default_model != "")
                new ChooseModelForm().LoadModels(Settings.Default.default_model);
            // The version check goes to the network, so it runs off the UI thread.
            new Thread(() =>
            {
                string version = Utils.CheckUpdate(Utils.GetFFVersion());
                if (version != null)
                    Invoke(new Action(() => OfferUpdate(version)));
            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// On Yes the updater is fetched and started with this program's file name and the new
        /// version; it waits for this program to exit, so the window closes.
        /// </summary>
        private void OfferUpdate(string version)
        {
            if (MessageBox.Show("Version " + version + " is available. Update now?", "Update", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            try
            {
                Utils.GetWebClient().DownloadFile(FFConsts.CALNOZA_UPDATER_LINK, FFConsts.UPDATER_FILE_LOCATION);
                Process.Start(FFConsts.UPDATER_FILE_LOCATION, Path.GetFileName(typeof(Program).Assembly.Location) + " " + version);
                Close();
            }
            catch (Exception e)
            {
                // Without the updater the program stays as it is.
                Logger.e(e.Message);
                MessageBox.Show(e.Message);
            }
        }

        private void main_tabcontrol_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (main_tabcontrol.SelectedTab == found_tabpage)
                sqLite.SQLiteViewFound();
        }

        private void choose_model_button_Click(object sender, EventArgs e)
        {
            new ChooseModelForm().Show();
        }

        private void start_button_Click(object sender, EventArgs e)
        {
            if (finderParallel != null && finderParallel.DoWorkMainSetterGetter)
            {
                finderParallel.DoWorkMainSetterGetter = false;
                return;
            }
            int threadsCount;
            // threads_count is an index into the settings window's thread list.
            using (SettingsForm settingsForm = new SettingsForm())
                threadsCount = int.Parse(settingsForm.threads_combobox.Items[Settings.Default.threads_count].ToString());
            var values = manage_search_checkedlistbox.CheckedItems.Cast<object>().Select(item => item.ToString()).ToList();
            // The constructor downloads and, for a large search, waits for every batch, while the
            // workers Invoke on this thread.
            new Thread(() => finderParallel = new FinderParallel(threadsCount, Settings.Default.request_timeout, values)) { IsBackground = true }.Start();
        }

        private void pause_button_Click(object sender, EventArgs e)
        {
            if (finderParallel == null)
                return;
            if (finderParallel.IsPausedSetterGetter)
                finderParallel.resume();
            else
                finderParallel.suspend();
        }

        private void settings_button_Click(object sender, EventArgs e)
        {
            new SettingsForm().Show();
        }

        private void download_manager_button_Click(object sender, EventArgs e)
        {
            new DownloadManagerForm().Show();
        }
    }
}
