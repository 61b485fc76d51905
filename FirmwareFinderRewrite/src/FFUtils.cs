using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace FirmwareFinderRewrite
{
    class FFUtils
    {

        /// <summary>
        /// Returns a new client on each call, with default credentials set on its proxy and the
        /// program's user-agent header; check_update disposes the client it gets through a using
        /// block.
        /// </summary>
        public WebClient getWebClient()
        {
            WebClient client = new WebClient();
            client.Proxy.Credentials = CredentialCache.DefaultCredentials;
            client.Headers.Add("user-agent", FFConsts.USER_AGENT);
            return client;
        }

        /// <summary>
        /// Returns the server's version text only when it differs from app_version, and returns
        /// null when they match or when anything fails. The body is compared exactly as read, so
        /// any difference, including surrounding whitespace, is treated as a different version.
        /// </summary>
        public string check_update(string app_version)
        {
            string currentVersion = null;
            try
            {
                using (var client = getWebClient())
                using (var reader = new StreamReader(client.OpenRead("http://ffdata.example/oth/HWFF/rewrite/current_version")))
                    currentVersion = reader.ReadToEnd();
                if (currentVersion.Equals(app_version))
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Logger.e(ex.Message);
                return null;

            }
            return currentVersion;
        }


        /// <summary>
        /// Keeps the part of each known-folder entry before its first '/'. For example,
        /// "ABC/x;ABC/y;DEF" gives ABC, ABC and DEF, which Distinct reduces to ABC and DEF. A
        /// failed fetch yields an empty array rather than null.
        /// </summary>
        public string[] get_models_without_dup()
        {
            var listOfModels = new List<string>();
            var knownFolders = getKnownFolders();
            if (knownFolders == null)
                return new string[0];
            foreach (string entry in knownFolders)
            {
                var modelname = entry.Split('/')[0];
                // Split never returns null elements, so in practice this drops empty entries such
                // as the one a trailing ';' produces, or an entry that begins with '/'.
                if (modelname == "" || modelname == null)
                    continue;
                listOfModels.Add(modelname);
            }
            return listOfModels.Distinct().ToArray();
        }




        /// <summary>
        /// Posts the form field get_known_folders=1 and splits the reply on ';'. It returns null on
        /// any failure, so callers have to check for it.
        /// </summary>
        public string[] getKnownFolders()
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(@"http://ffdata.example/oth/HWFF/info/ff_get_data.php");
                httpWebRequest.Method = "POST";
                var postData = "get_known_folders=1";
                var data = Encoding.ASCII.GetBytes(postData);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.ContentLength = data.Length;
                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var httpResponse_stream = httpResponse.GetResponseStream();
                var kf_streamReader = new StreamReader(httpResponse_stream);
                var kf_Response = kf_streamReader.ReadToEnd();
                // Closing the reader closes the response and hands the connection back.
                kf_streamReader.Close();


                // A body that ends in ';' gives an empty last element here.
                return kf_Response.Split(';');
            }
            catch (Exception ex)
            {
                Logger.e(ex.Message);
                return null;
            }
        }




        public string get_public_ip()
        {
            try
            {
                var _client = getWebClient();

                string currentIp = _client.DownloadString(FFConsts.IPIFY_CHECKIP);
                return currentIp;
            }
            catch (Exception ex)
            {
                Logger.e(ex.Message);
                return "0.0.0.0";
            }
        }

        /// <summary>
        /// Sends both numbers as one comma-separated query value; for example, 5 and 0 become
        /// get_known_v_values=5,0. Returns null on failure.
        /// </summary>
        public List<string> get_known_v_values(int g_big, int g_small)
        {
            try
            {
                var _client = getWebClient();

                string data = _client.DownloadString(string.Format(@"http://ffdata.example/oth/HWFF/info/ff_get_data.php?get_known_v_values={0},{1}", g_big, g_small));
                return data.Split(';').ToList();
            }
            catch (Exception ex)
            {
                Logger.e(ex.Message);
                return null;
            }
        }




        /// <summary>
        /// Builds a single ';'-joined record whose field order,
        /// model;date;firmware;changelog;filelist;update;type;size;g_big;g_small;v;f, is not the
        /// parameter order. Errors are only logged.
        /// </summary>
        public void send_firmware(string model, string date, string firmware, string type, long size, string changelog_link, string filelist_link, string update_link, int g_big, int g_small, int v, int f)
        {
            try
            {
                // Only empty strings stop the send; a null value passes this check and is
                // concatenated as empty text.
                if (date == "" || firmware == "")
                    return;
                //Format:    $data = "$model;$date;$firmware;$changelog;$filelist;$update;$type;$size;$g_big;$g_small;$v;$f\n";
                string str = model + ";" + date + ";" + firmware + ";" + changelog_link + ";" + filelist_link + ";" + update_link + ";" + type + ";" + size + ";" + g_big + ";" + g_small + ";" + v + ";" + f;

                var httpWebRequest = (HttpWebRequest)WebRequest.Create(@"http://ffdata.example/oth/HWFF/info/ff_post_data.php");
                httpWebRequest.Method = "POST";
                // The record is posted as the single form field "firmware", URL-encoded.
                var postData = "firmware=" + WebUtility.UrlEncode(str);
                var data = Encoding.ASCII.GetBytes(postData);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.ContentLength = data.Length;
                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                // Closing hands the connection back for the next record.
                httpResponse.Close();
            }
            catch (Exception ex)
            {
                Logger.e(ex.Message);
            }


        }


        /// <summary>
        /// Posts a record that is already formatted, then logs the server's reply body at info
        /// level.
        /// </summary>
        public void send_firmware(string str)
        {
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(@"http://ffdata.example/oth/HWFF/info/ff_post_data.php");
                httpWebRequest.Method = "POST";
                var postData = "firmware=" + WebUtility.UrlEncode(str);
                var data = Encoding.ASCII.GetBytes(postData);
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.ContentLength = data.Length;
                var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var sr = new StreamReader(httpResponse.GetResponseStream()))
                    Logger.i("Send Firmware Response :: " + sr.ReadToEnd());


            }
            catch (Exception ex)
            {
                Logger.e(ex.Message);
            }
        }

        /// <summary>
        /// With SEND_SINGLE, each entry is posted separately through the string overload. With
        /// SEND_PACKAGE, the list is only written to the console, joined by commas. A null list or
        /// any other method value does nothing.
        /// </summary>
        public void send_firmware(List<string> list, int send_method)
        {
            if (list != null)
            {
                if (send_method == SendFirmawareMethod.SEND_SINGLE)
                {
                    foreach (string entry in list)
                    {
                        send_firmware(entry);
                    }
                }
                else if (send_method == SendFirmawareMethod.SEND_PACKAGE)
                {
                    //if 0, means package sending
                    //if 1, means single sending.
                    Console.WriteLine(string.Join(",", list.ToArray()));
                }
            }
        }
        /// <summary>
        /// Treats size as bytes and picks GB or MB by whether the GB figure, rounded to two places,
        /// starts with '0'. For example, 524288000 gives 0.49 GB, so the result is "500.00MB",
        /// while 2147483648 gives "2.00GB". The digits follow the current culture's decimal
        /// separator.
        /// </summary>
        public string convertToMegabyte(float size)
        {
            Logger.i("Size :: " + size);
            string formatted = string.Format("{0:0.00}", (size / 1024f / 1024f / 1024f));
            // Because of rounding, values from about 0.995 GB upward already format as "1.00" and
            // are reported in GB.
            if (formatted.ToCharArray()[0] == '0')
            {
                formatted = string.Format("{0:0.00}", (size / 1024f / 1024f));
                formatted += "MB";
            }
            else
            {
                formatted += "GB";
            }

            return formatted;
        }

        /// <summary>
        /// Reads the file version resource of the running assembly's file on disk.
        /// </summary>
        public string get_ff_version()
        {
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        /// <summary>
        /// These are the values accepted by the send_method argument of the list overload of
        /// send_firmware.
        /// </summary>
        public class SendFirmawareMethod
        {
            public const int SEND_PACKAGE = 0;
            public const int SEND_SINGLE = 1;
        }
    }
}
