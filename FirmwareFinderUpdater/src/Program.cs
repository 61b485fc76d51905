/*
 * Updates an application in place: it waits for running copies to end, downloads a versioned zip
 * from a fixed address into the working directory, extracts it over the existing files and
 * restarts the application. Main takes the executable name and version from its arguments and runs
 * this sequence on a separate thread. The download and unpack helpers print any exception message
 * and return false on failure, and getWebClient supplies the client used for the download.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;

namespace FirmwareFinderUpdater {
    class Program {

        private const string ZIP_LINK = "http://firmware-updates.example/projects/hwff/updates/";

        public const string USER_AGENT =
          "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Win64; x64; Trident/4.0; " +
          "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1) ;" +
          ".NET CLR 2.0.50727; SLCC2; .NET CLR 3.5.30729; " +
          ".NET CLR 3.0.30729; Media Center PC 6.0; Tablet PC 2.0; .NET4.0C; .NET4.0E)";


        static void Main(string[] args) {
            // Both arguments are required; ".exe" is stripped because Process.GetProcessesByName
            // expects a name without extension.
            var process = args[0].Replace(".exe", "");
            var version = args[1];

            new Thread(() => {
                try {
                    Console.WriteLine("::: Terminate process! :::");
                    while (Process.GetProcessesByName(process).Length != 0) {
                        var processes = Process.GetProcessesByName(process);
                        // Starting at index 1 leaves the first matching process alive, so the loop
                        // only ends once no process with that name remains, checking every 300 ms.
                        for(int i = 1; i < processes.Length; i++) {
                            processes[i].Kill();
                        }
                        Thread.Sleep(300);
                    }
                    if (download_zip_package(version)) {
                        Console.WriteLine("::: Download Complete :::");
                        if (unpack_zip_package(version)) {
                            Console.WriteLine("::: Unpack Complete :::");
                        }
                        else {
                            // Some files may be replaced already, so the program is not started on them.
                            Console.WriteLine("::: Unpack Failed :::");
                            return;
                        }
                    }
                    // Reached after a successful unpack and also when the download fails, in which
                    // case the existing files are started unchanged.
                    Process.Start(args[0]);
                }
                catch (Exception e) { Console.WriteLine(e.Message); }
            }).Start();
        }

        private static bool download_zip_package(string version) {
            try {
                using (var wc = getWebClient()) {
                    wc.DownloadFile(ZIP_LINK + version + ".zip", version + ".zip");

                    return true;
                }
            }
            catch (Exception e) {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        public static bool unpack_zip_package(string version) {
            try {
                // Opens the version.zip that download_zip_package saved in the working directory.
                using (var zipArchive = new ZipArchive(new FileStream(@"./" + version + ".zip", FileMode.Open))) {
                    string basePath = Path.GetFullPath(@"./");
                    // The trailing separator keeps the prefix check below from matching a sibling
                    // folder: base C:\app\ rejects C:\app2\x.
                    if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                        basePath += Path.DirectorySeparatorChar;
                    }
                    foreach (var entry in zipArchive.Entries) {
                        string completeFileName = Path.GetFullPath(Path.Combine(basePath, entry.FullName));
                        // Entries resolving outside the base directory, such as ../x, are skipped.
                        if (!completeFileName.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) {
                            continue;
                        }

                        if (File.Exists(completeFileName)) {
                            File.Delete(completeFileName);
                        }

                        string directory = Path.GetDirectoryName(completeFileName);

                        if (!Directory.Exists(directory)) {
                            Directory.CreateDirectory(directory);
                        }

                        // Directory entries have an empty Name, so only their folder is created; a
                        // file entry bin/a.dll is written under basePath in bin.
                        if (entry.Name != "") {
                            entry.ExtractToFile(completeFileName, true);
                        }
                    }
                }

                return true;
            }
            catch (Exception e) {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        public static WebClient getWebClient() {
            // Proxy authentication uses the current user's default credentials.
            var webClient = new WebClient() { Proxy = { Credentials = CredentialCache.DefaultCredentials } };
            webClient.Headers.Add("user-agent", USER_AGENT);
            return webClient;
        }
    }
}
