using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using FirmwareFinderRewrite;
using Xunit;

namespace FirmwareFinder.Tests
{
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramCollection.Cleanup>
    {
        public class Cleanup : IDisposable
        {
            public void Dispose()
            {
                TestEnvironment.Stop();
            }
        }
    }

    /// <summary>
    /// One stand-in (stubs/server.py) and one main window for the whole run, as the programs use
    /// them: every web request goes through the stand-in as http_proxy, and the main window runs
    /// its own message loop on a UI thread in a fresh working folder.
    /// </summary>
    static class TestEnvironment
    {
        public static readonly string RepoRoot = FindRepoRoot();
        public static readonly string WorkFolder = NewFolder("work");
        public static readonly string FilesFolder = NewFolder("files");
        public const string PhoneUrl = "http://update.hicloud.com:8180/TDS/data/files/p3/s15/G1001/g104/";

        /// <summary>
        /// The search entry the main window queued for the default model when it opened.
        /// </summary>
        public static string QueuedAtStart;

        static readonly object gate = new object();
        static Process standIn;

        /// <summary>
        /// Raises a control's Click event, as a mouse click does.
        /// </summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        static string FindRepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "server.py")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public static string NewFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ff-tests-" + Process.GetCurrentProcess().Id, name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string StubFile(string relative)
        {
            return Path.Combine(RepoRoot, "stubs", "phone", "p3", "s15", "G1001", "g104", relative);
        }

        /// <summary>
        /// Starts the stand-in once and points this process, and the processes it starts, at it.
        /// </summary>
        public static void StartStandIn()
        {
            lock (gate)
            {
                if (standIn != null)
                    return;
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                standIn = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(RepoRoot, "stubs", "server.py")}\" --port {port} --files \"{FilesFolder}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                standIn.StandardOutput.ReadLine();
                Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            }
        }

        /// <summary>
        /// After the last test: stops the stand-in and removes the run's folders.
        /// </summary>
        public static void Stop()
        {
            if (standIn != null && !standIn.HasExited)
                standIn.Kill();
            Directory.Delete(Path.GetDirectoryName(WorkFolder), true);
        }

        public static string Get(string url)
        {
            StartStandIn();
            using (var client = new WebClient())
                return client.DownloadString(url);
        }

        /// <summary>
        /// The main window, opened once as Program.Main opens it, with DEM-L29 as default model.
        /// </summary>
        public static MainForm MainWindow()
        {
            lock (gate)
            {
                StartStandIn();
                if (Program.mainForm != null)
                    return Program.mainForm;
                Directory.SetCurrentDirectory(WorkFolder);
                FirmwareFinderRewrite.Properties.Settings.Default.default_model = "DEM-L29";
                var shown = new ManualResetEvent(false);
                var ui = new Thread(() =>
                {
                    Program.mainForm = new MainForm();
                    Program.mainForm.Shown += (s, e) => shown.Set();
                    Application.Run(Program.mainForm);
                })
                { IsBackground = true };
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert.True(shown.WaitOne(60000), "the main window did not open");
                WaitFor(() => OnUi(() => Program.mainForm.manage_search_checkedlistbox.Items.Count) > 0, "the default model's entry");
                QueuedAtStart = OnUi(() => Program.mainForm.manage_search_checkedlistbox.Items[0].ToString());
                return Program.mainForm;
            }
        }

        public static T OnUi<T>(Func<T> func)
        {
            return (T)Program.mainForm.Invoke(func);
        }

        public static void OnUi(Action action)
        {
            Program.mainForm.Invoke(action);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }
    }
}
