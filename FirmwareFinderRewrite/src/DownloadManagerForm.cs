/*
 * Downloads a file from a typed URL in parallel byte ranges into a chosen folder. The download
 * button sends a HEAD request for the size, adds the link and size to the list, and starts a
 * background thread running ThreadedDownload. ThreadedDownload splits the size into 128 ranges and
 * fetches each on its own thread into one shared file at that range's offset, then polls until
 * every range thread has ended. The folder button sets downloadPath, and both paths join it to
 * GetFilename with a backslash.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace FirmwareFinderRewrite
{
    // ReSharper disable once InconsistentNaming
    public class DownloadManagerForm : Form
    {
        #region Exclude
        private List<Thread> threadList;
        private FolderBrowserDialog folderBrowserDialog;
        private IContainer components;
        private Panel download_manger_top_panel;
        private PictureBox download_manager_image;
        private Button download_manger_download_button;
        private Label download_manger_link_label;
        private ListBox download_manger_listbox;
        public TextBox download_manger_link_textbox;
        public Button select_download_location_button;
        /// <summary>
        /// Relative to the current directory until a folder is chosen; holds no trailing backslash
        /// once one is picked, since a backslash is appended when the path is built.
        /// </summary>
        private string downloadPath = ".\\";

        public DownloadManagerForm()
        {
            InitializeComponent();
            threadList = new List<Thread>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the controls top to bottom: banner panel, label at y 136, link box at 159, folder
        /// button at 186, download button at 215, then the list at 240, which is also anchored to
        /// the bottom so it grows with the window.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(DownloadManagerForm));
            download_manger_top_panel = new Panel();
            download_manager_image = new PictureBox();
            download_manger_download_button = new Button();
            download_manger_link_textbox = new TextBox();
            download_manger_link_label = new Label();
            download_manger_listbox = new ListBox();
            select_download_location_button = new Button();
            download_manger_top_panel.SuspendLayout();
            ((ISupportInitialize)download_manager_image).BeginInit();
            SuspendLayout();
            // download_manger_top_panel
            download_manger_top_panel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            download_manger_top_panel.BackColor = Color.FromArgb(0, 192, 192);
            download_manger_top_panel.Controls.Add(download_manager_image);
            download_manger_top_panel.Location = new Point(-3, -1);
            download_manger_top_panel.Name = "download_manger_top_panel";
            download_manger_top_panel.Size = new Size(489, 135);
            download_manger_top_panel.TabIndex = 0;
            // download_manager_image
            download_manager_image.Image = Properties.Resources.dmanager;
            download_manager_image.Location = new Point(3, 3);
            download_manager_image.Name = "download_manager_image";
            download_manager_image.Size = new Size(123, 123);
            download_manager_image.SizeMode = PictureBoxSizeMode.Zoom;
            download_manager_image.TabIndex = 0;
            download_manager_image.TabStop = false;
            // download_manger_download_button
            download_manger_download_button.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            download_manger_download_button.Location = new Point(-3, 215);
            download_manger_download_button.Name = "download_manger_download_button";
            download_manger_download_button.Size = new Size(482, 23);
            download_manger_download_button.TabIndex = 1;
            download_manger_download_button.Text = "Download";
            download_manger_download_button.UseVisualStyleBackColor = true;
            download_manger_download_button.Click += DownloadMangerDownloadButton_Click;
            // download_manger_link_textbox
            download_manger_link_textbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            download_manger_link_textbox.Location = new Point(0, 159);
            download_manger_link_textbox.Name = "download_manger_link_textbox";
            download_manger_link_textbox.Size = new Size(482, 20);
            download_manger_link_textbox.TabIndex = 2;
            // download_manger_link_label
            download_manger_link_label.AutoSize = true;
            download_manger_link_label.Font = new Font("Microsoft Sans Serif", 12F);
            download_manger_link_label.Location = new Point(0, 136);
            download_manger_link_label.Name = "download_manger_link_label";
            download_manger_link_label.Size = new Size(137, 20);
            download_manger_link_label.TabIndex = 3;
            download_manger_link_label.Text = "Link for download:";
            // download_manger_listbox
            download_manger_listbox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            download_manger_listbox.FormattingEnabled = true;
            download_manger_listbox.Location = new Point(0, 240);
            download_manger_listbox.Name = "download_manger_listbox";
            download_manger_listbox.Size = new Size(482, 303);
            download_manger_listbox.TabIndex = 4;
            // select_download_location_button
            select_download_location_button.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            select_download_location_button.Location = new Point(0, 186);
            select_download_location_button.Name = "select_download_location_button";
            select_download_location_button.Size = new Size(482, 23);
            select_download_location_button.TabIndex = 6;
            select_download_location_button.Text = "Select download location:";
            select_download_location_button.UseVisualStyleBackColor = true;
            select_download_location_button.Click += SelectDownloadLocationButton_Click;
            // DownloadManagerForm
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(484, 549);
            Controls.Add(select_download_location_button);
            Controls.Add(download_manger_listbox);
            Controls.Add(download_manger_link_label);
            Controls.Add(download_manger_link_textbox);
            Controls.Add(download_manger_download_button);
            Controls.Add(download_manger_top_panel);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "DownloadManagerForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Download Manager (Test)";
            download_manger_top_panel.ResumeLayout(false);
            ((ISupportInitialize)download_manager_image).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Exclude

        #region UI EVENTS

        private void DownloadMangerDownloadButton_Click(object sender, EventArgs e)
        {
            try
            {
                // An invalid URL, or a scheme whose request is not an HttpWebRequest, throws here
                // and ends in the catch below, before anything is listed.
                var req = (HttpWebRequest)WebRequest.Create(download_manger_link_textbox.Text);
                req.Method = "HEAD";
                long len;
                // The HEAD response gives the total size used to split ranges; a missing length
                // gives -1, and such a file cannot be split.
                using (var response = (HttpWebResponse)req.GetResponse())
                    len = response.ContentLength;
                if (len < 0)
                {
                    MessageBox.Show("The server gives no file size");
                    return;
                }
                // A fixed URL prefix is stripped from the shown text so that only the remaining
                // path and the size appear.
                download_manger_listbox.Items.Add(download_manger_link_textbox.Text.Replace(
                                                      "http://update.hicloud.com:8180/TDS/data/files", "") +
                                                  "\n\r Size : " + Utils.ConvertToMegabyte(len));
                // Downloading runs off the UI thread; the id is the index of the line just added to
                // the list. Both are read here, on the UI thread.
                var id = download_manger_listbox.Items.Count - 1;
                var link = download_manger_link_textbox.Text;
                // The file is always split into 128 ranges, whatever its size.
                var thread = new Thread(() =>
                {
                    ThreadedDownload(id, link, len, 128);
                })
                {IsBackground = true};
                thread.Start();
            }
            catch (Exception ex)
            {
                Logger.e(ex.Message);
                MessageBox.Show(ex.Message);
            }
        }

        private string GetFilename(string url)
        {
            try
            {
                // Only the path names the file: a query string or a trailing '/' is left out.
                var arr = new Uri(url).AbsolutePath.TrimEnd('/').Split('/');
                return arr[arr.Length - 1];
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
                // A URL that cannot be parsed gives null instead of an exception.
                return null;
            }
        }


        private void ThreadedDownload(int id, string firmwareLink, long size, int threadsCount)
        {
            Logger.i("File size :: " + size);
            // With 128 ranges, each range thread gets its own 524,288-byte buffer.
            var stock_buffer = 4096 * threadsCount;
            var range = new RangeThreaeds(0, size, threadsCount);
            var threads = new List<Thread>();
            var failed = false;
            // An earlier copy is removed so that no old bytes remain beyond or between the new
            // ranges.
            if (File.Exists(downloadPath + "\\" + GetFilename(firmwareLink)))
            {
                File.Delete(downloadPath + "\\" + GetFilename(firmwareLink));
            }
            for (var i = 0; i < threadsCount; i++)
            {
                Logger.i("Range :: " + range.GetRangeString(i));
                var buffer = new byte[stock_buffer];
                var bytesRead = 0;
                // A per-iteration copy: the lambdas would otherwise share the loop variable and
                // could all read its final value, threadsCount.
                var diap_i = i;
                threads.Add(new Thread(() =>
                {
                    try
                    {
                        var request = WebRequest.Create(new Uri(firmwareLink));
                        request.Method = "GET";
                        // The timeout is in milliseconds, so this is about 27.8 hours.
                        request.Timeout = 100000000;
                        request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                        var httpWebRequest = (HttpWebRequest)request;
                        // Asks the server for only this range's bytes, from the first offset to
                        // the last, both inclusive.
                        httpWebRequest.AddRange(range.GetFirstRangeInt(diap_i),range.GetLastRangeInt(diap_i));
                        // Closing the response hands the connection on to the next range; left
                        // open, only the first two ranges of a host are ever fetched.
                        using (var stream = httpWebRequest.GetResponse().GetResponseStream())
                        using (var fs = new FileStream(downloadPath + "\\" + GetFilename(firmwareLink),FileMode.OpenOrCreate, FileAccess.Write,FileShare.ReadWrite))
                        {
                            // Each range writes at its own offset, so the ranges can finish in any
                            // order.
                            fs.Seek(range.GetFirstRangeInt(diap_i), SeekOrigin.Begin);
                            while ((bytesRead = stream.Read(buffer, 0, stock_buffer)) != 0)
                            {
                                fs.Write(buffer, 0, bytesRead);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed range is logged, and the wait loop then reports the download
                        // as failed, since that part is missing.
                        Logger.e(e.Message);
                        failed = true;
                    }
                }){IsBackground = true});
            }

            // Every range thread is created before any is started.
            foreach (var thread in threads)
                thread.Start();
            var waiting = true;
            while (waiting)
            {
                var aliveCount = 0;
                try
                {
                    foreach (var thread in threads)
                        if (thread.IsAlive)
                            aliveCount++;
                }
                catch (Exception ee)
                {
                    // On a counting error aliveCount is -1, not 0, so polling continues.
                    aliveCount = -1;
                    Logger.e(ee.Message);
                }
                if (aliveCount == 0)
                {
                    // The message box is shown from this background thread and blocks it until it
                    // is dismissed.
                    MessageBox.Show(failed ? "Download failed" : "Download ended");
                    waiting = false;
                }
                Thread.Sleep(FFConsts.THREAD_SLEEP);
            }
        }

        private void SelectDownloadLocationButton_Click(object sender, EventArgs e)
        {
            folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog().Equals(DialogResult.OK))
            {
                select_download_location_button.Text = downloadPath = folderBrowserDialog.SelectedPath;
                // A selected path that ends in a backslash, such as a drive root, has it removed,
                // because a backslash is added when the file path is built.
                if (downloadPath.ToCharArray()[downloadPath.Length - 1] == '\\')
                {
                    downloadPath = downloadPath.Remove(downloadPath.Length - 1);
                    select_download_location_button.Text = downloadPath;
                }
            }
        }

        #endregion UI EVENTS
    }
}
