using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

namespace FirmwareFinderRewrite
{
    public static class Utils
    {
        public static class SendFirmawareMethod
        {
            /// <summary>
            /// SEND_PACKAGE only prints the list to the console; SEND_SINGLE posts each entry.
            /// </summary>
            public const int SEND_PACKAGE = 0;
            public const int SEND_SINGLE = 1;
        }
        public static WebClient GetWebClient()
        {
            // Makes a new client on every call, which the caller owns and disposes. The nested
            // initializer sets Credentials on the proxy object the client already holds rather
            // than replacing it.
            WebClient client = new WebClient
            {
                Proxy = { Credentials = CredentialCache.DefaultCredentials },
                Headers = { { "user-agent", FFConsts.USER_AGENT } }
            };
            return client;
        }

        public static string CheckUpdate(string appVersion)
        {
            try
            {
                string res;
                using (WebClient client = GetWebClient())
                using (StreamReader reader = new StreamReader(client.OpenRead(FFConsts.CALNOZA_VERSION)))
                    res = reader.ReadToEnd();
                // The match is exact, so any extra whitespace in the reply counts as a new
                // version. Example: appVersion "1.2" with reply "1.3" returns "1.3"; reply "1.2"
                // returns null, as does any error.
                if (res.Equals(appVersion))
                {
                    return null;
                }
                else
                    return res;
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Keeps the part before the first '/' of each known folder. If GetKnownFolders returns
        /// null, the list is empty.
        /// </summary>
        public static string[] GetModelsWithoutDuplicate()
        {
            List<string> modelsList = new List<string>();
            foreach (string model in Utils.GetKnownFolders() ?? new string[0])
            {
                // Example: a folder "ABC-L09/x" keeps "ABC-L09". An entry with no '/' is kept
                // whole, and an empty one is skipped.
                string modelName = model.Split('/')[0];
                if (modelName != "" && modelName != null)
                    modelsList.Add(modelName);
            }
            return modelsList.Distinct().ToArray();
        }

        public static string[] GetKnownFolders()
        {
            try
            {
                // The reply is split on ';', so a trailing ';' leaves an empty last entry.
                return GetWebClient().DownloadString(FFConsts.HTTP_WEB_SERVER + "?" + FFConsts.GET_KNOWN_FOLDERS_COMMAND).Split(';');
            }
            catch (Exception e)
            {
                // Falls back to the PHP host. If that fails too, only the first exception is
                // logged and null is returned.
                try
                {
                    return GetWebClient().DownloadString(FFConsts.PHP_HOST_GET + "?" + FFConsts.GET_KNOWN_FOLDERS_COMMAND).Split(';');
                }
                catch
                {
                }
                Logger.e(e.Message);
                return null;
            }
        }

        public static string GetPublicIP()
        {
            try
            {
                return GetWebClient().DownloadString(FFConsts.IPIFY_CHECKIP);
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
                return "0.0.0.0";
            }
        }

        public static List<string> GetKnownVValues(int g_big, int g_small)
        {
            try
            {
                // Returns null on any failure, so callers must check before iterating.
                return GetWebClient().DownloadString(String.Format(FFConsts.GET_KNOWN_V_VALUES_FORMAT, g_big, g_small)).Split(';').ToList();
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
                return null;
            }
        }

        

        public static void SendFirmware(string model, string date, string firmware, string type, long size, string changelogLink, string filelistLink, string updateLink, int gBig, int gSmall, int v, int f)
        {
            try
            {
                // Only "" is dropped here; a null date or firmware passes and is joined as an
                // empty field.
                if (date == "" || firmware == "")
                {
                    return;
                }
                // Fields go in this fixed order, which differs from the parameter order (links
                // before type and size). A ';' inside a field shifts every field after it.
                string str = model + ";" + date + ";" + firmware + ";" + changelogLink + ";" + filelistLink + ";" + updateLink + ";" + type + ";" + size + ";" + gBig + ";" + gSmall + ";" + v + ";" + f;

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(FFConsts.PHP_HOST_POST);
                webRequest.Method = "POST";
                // The value is URL-encoded, so '&', '+' and '%' in a field and non-ASCII
                // characters reach the server as they are.
                string postData = "firmware=" + WebUtility.UrlEncode(str);
                // After URL encoding the text is plain ASCII, so this encoding loses nothing.
                byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(postData);
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = byteArray.Length;
                Stream newStream = webRequest.GetRequestStream();
                newStream.Write(byteArray, 0, byteArray.Length);
                newStream.Close();
                HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
                // Closing hands the connection back for the next upload.
                response.Close();
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }
        }

        /// <summary>
        /// Posts the line as given, with no empty check, and logs the server's reply.
        /// </summary>
        public static void SendFirmware(string str)
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(FFConsts.PHP_HOST_POST);
                webRequest.Method = "POST";
                string postData = "firmware=" + WebUtility.UrlEncode(str);
                byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(postData);
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = byteArray.Length;
                Stream newStream = webRequest.GetRequestStream();
                newStream.Write(byteArray, 0, byteArray.Length);
                newStream.Close();
                HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream());

                Logger.i("Send Firmware Response :: " + sr.ReadToEnd());
                // Closing hands the connection back; left open, only the first two found packages
                // are ever posted.
                sr.Close();
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }
        }

        public static void SendFirmware(List<string> list, int sendMethod)
        {
            // A null list is ignored, and a sendMethod other than the two constants does nothing.
            if (list != null)
            {
                if (sendMethod == SendFirmawareMethod.SEND_SINGLE)
                {
                    foreach (string str in list)
                    {
                        SendFirmware(str);
                    }
                }
                else if (sendMethod == SendFirmawareMethod.SEND_PACKAGE)
                {
                    // Package mode joins the entries with ',' and writes them to the console;
                    // nothing is posted.
                    Console.WriteLine(String.Join(",", list.ToArray()));
                }
            }
        }
        /// <summary>
        /// Divides by 1024 three times, so the number is in gigabytes. A value under 1 GB starts
        /// with '0' and is given again in megabytes. Example: 536870912 gives "512.00MB".
        /// </summary>
        public static string ConvertToMegabyte(float size)
        {
            // Only the first character is tested, so "0.99" goes the megabyte way. Formatting uses
            // the current culture, so the decimal separator may be a comma. Example: 2147483648
            // gives "2.00GB".
            string str = String.Format("{0:0.00}", size / 1024 / 1024 / 1024);
            if (str.ToCharArray()[0].Equals('0'))
                str = String.Format("{0:0.00}", size / 1024 / 1024) + "MB";
            else
                str = str + "GB";
            return str;
        }
        public static string ConvertToMegabyte(double size)
        {
            // Follows the same steps as the float overload, but with double precision.
            string str = String.Format("{0:0.00}", size / 1024 / 1024 / 1024);
            if (str.ToCharArray()[0].Equals('0'))
                str = String.Format("{0:0.00}", size / 1024 / 1024) + "MB";
            else
                str = str + "GB";
            return str;
        }



        public static string GetFFVersion()
        {
            // Reads FileVersion of the running assembly, while GetApplicationVersion reads
            // ProductVersion; the two can differ for the same file.
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        public static string GetApplicationVersion(string path)
        {
            try
            {
                // A missing or unreadable file is logged and gives null.
                return FileVersionInfo.GetVersionInfo(path).ProductVersion;
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
                return null;
            }
        }

        public static string FixAndroid8Model(string model)
        {
            // Only names with "8.0" and both parentheses are rewritten. The second space-separated
            // part must hold the '(' or the indexing below throws.
            if (model.Contains("8.0") && model.Contains("(") && model.Contains(")"))
            {
                string log = "";
                if (model.Contains("log"))
                {
                    // Every "log" is removed here, and a single one is added back just before the
                    // version in parentheses.
                    model = model.Replace("log", "");
                    log = "log";
                }
                string[] modelParts = model.Split(' ');
                string androidVer = modelParts[1].Split('(')[0];
                string region = modelParts[1].Split('(')[1].Replace(")", "");
                string spver = "";
                if (region.Contains("SP"))
                {
                    // Splits on 'C' so the SP part can be moved after the region code. Example:
                    // "SP1C432" and "C432SP1" both give spver "SP1" and region "C432".
                    string[] regionParts = region.Split('C');
                    if (regionParts[0].Contains("SP"))
                    {
                        spver = regionParts[0];
                        region = "C" + regionParts[1];
                    }
                    else if (regionParts[1].Contains("SP"))
                    {
                        spver = regionParts[1].Substring(regionParts[1].IndexOf("SP"));
                        region = "C" + regionParts[0] + regionParts[1].Remove(regionParts[1].IndexOf("SP"));
                    }
                }
                string dash = "";
                // The dash separates the build number from an SP part or a log suffix and is left
                // out when both are empty.
                if (!spver.Equals("") || !log.Equals(""))
                    dash = "-";
                model = modelParts[0] + region + androidVer.Replace("8.0.0.", "B") + dash + spver + log + " (" + androidVer + ")";
            }
            return model;
        }

        
    }
}
