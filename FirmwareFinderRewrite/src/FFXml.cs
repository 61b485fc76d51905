/*
 * Downloads firmware metadata XML over HTTP and pulls single facts out of it: a component version,
 * package sizes, an update-type label, per-language changelog text, package download URLs, variant
 * names, the Last-Modified date and a well-formedness check. Every lookup sends its own request
 * with the shared timeout. Several of them turn a changelog.xml URL into the sibling filelist.xml
 * by string replacement. When XML parsing finds nothing, XmlGetModel and the two size methods fall
 * back to raw-text scans that fetch the document again, and XmlGetType makes a further request
 * through XmlGetCountPackages. Failures caught inside the methods are logged through Logger.e,
 * except in XmlGetFirmareVariants, and become null, 0, false or a partial list.
 */
using FirmwareFinderRewrite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace FirmwareFinderRewrite
{
    class FFXml
    {
        /// <summary>
        /// Request timeout in milliseconds, applied to every HttpWebRequest; the constructor always
        /// overwrites this initial value.
        /// </summary>
        private int timeout = 60000;
        /// <summary>
        /// Copied into each lookup's repeat flag. Every path through those loop bodies either
        /// returns or clears the flag, so the body runs once whichever value the setting holds.
        /// </summary>
        private bool repeatedRequest = true;

        /// <summary>
        /// The timeout is given in milliseconds, while the repeat flag comes from the application
        /// settings rather than from a parameter.
        /// </summary>
        public FFXml(int timeout = 60000)
        {
            this.timeout = timeout;
            repeatedRequest = Properties.Settings.Default.repeated_request;
        }

        /// <summary>
        /// Returns the version attribute of the last element named component in the document at
        /// url, because the loop overwrites model on each match. Example: versions A then B give B.
        /// An element with no version attribute makes Attribute return null, and reading its Value
        /// throws, so the catch gives null.
        /// </summary>
        public string XmlGetModel(string url)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                    webRequest.Timeout = timeout;
                    using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        // Stops the reader from resolving any external DTD or entity that the
                        // document refers to.
                        reader.XmlResolver = null;
                        string model = "";
                        XDocument sc = XDocument.Load(reader);
                        foreach (var nextResult in sc.Descendants("component").Select(entry => new
                        {
                            Value = entry.Attribute("version").Value
                        }).ToList())
                        {
                            model = nextResult.Value;
                        }
                        if (model == null || model == "")
                        {
                            // Runs when no component element left a non-empty version, including
                            // when the last one had an empty version, and repeats the search under
                            // the element name componet.
                            foreach (var nextResult in sc.Descendants("componet").Select(entry => new
                            {
                                Value = entry.Attribute("version").Value
                            }).ToList())
                            {
                                model = nextResult.Value;
                            }
                        }
                        if (model == "" || model == null)
                        {
                            Console.WriteLine("result null");
                            // Falls back to a plain-text search that downloads url a second time;
                            // its null on failure is returned as is.
                            model = GetModelFromString(url);
                        }
                        repeat = false;
                        return model;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message + " " + url);
                    repeat = false;
                }
            }
            while (repeat);

            return null;
        }

        /// <summary>
        /// Takes the text between the first TCPU component prefix and the next "\"/&gt;" after it.
        /// If the prefix is missing, IndexOf returns -1 and Substring throws. As in the other
        /// lookups, the catch clears the repeat flag, so a failure ends the loop with null.
        /// </summary>
        public string GetModelFromString(string url)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                    webRequest.Timeout = timeout;
                    using (StreamReader reader = new StreamReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        // The match is on exact text, so a different attribute order, quote style
                        // or spacing in the TCPU component leaves IndexOf at -1.
                        var Pattern_Start = "<component name=\"TCPU\" version=\"";
                        var Pattern_End = "\"/>";

                        var Text = reader.ReadToEnd();
                        var Start_Pos = Text.IndexOf(Pattern_Start);
                        // Example: prefix at 10, prefix length 33, next "\"/>" at 50 gives length
                        // 41, so Substring(43, 7) returns the characters between the quotes.
                        var Pos_Length = (Text.IndexOf(Pattern_End, Start_Pos + Pattern_Start.Length) - Start_Pos + 1);

                        var model = Text.Substring(Start_Pos + Pattern_Start.Length, Pos_Length - Pattern_Start.Length - 1);
                        repeat = false;

                        return model;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    repeat = false;
                }
            }
            while (repeat);

            return null;
        }

        /// <summary>
        /// Adds the size of the first update.zip or update_sign.zip entry to the size of the first
        /// update_data or update_full entry in the filelist.xml beside url. Each size element is
        /// matched against the most recent spath, lowercased so case does not matter. Example:
        /// UPDATE.ZIP at 1000 and update_full_base.zip at 5000 give 6000.
        /// </summary>
        public long XmlGetFullSize(string url)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url.Replace("changelog.xml", "filelist.xml"));
                    
                    webRequest.Timeout = timeout;
                    using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        reader.XmlResolver = null;
                        string element = null;
                        long size = 0;
                        long ota_size = 0;
                        long update_data_size = 0;

                        while (reader.Read())
                        {
                            if (reader.NodeType.Equals(XmlNodeType.Element))
                            {
                                if (reader.Name == "spath")
                                {
                                    element = reader.ReadElementContentAsString().ToLower();
                                }
                                // This is a separate if, not an else, because reading the spath
                                // content leaves the reader on the node after it, which can
                                // already be the size element. A size before any spath leaves
                                // element null, so Contains throws and the method gives 0.
                                if (reader.Name == "size")
                                {
                                    // The test for 0 keeps the first matching value, but a first
                                    // match whose size is 0 lets a later entry take its place.
                                    if (ota_size == 0 && (element.Contains("update.zip") || element.Contains("update_sign.zip")))
                                    {
                                        ota_size = reader.ReadElementContentAsLong();
                                    }
                                    if (update_data_size == 0 && (element.Contains("update_data") || element.Contains("update_full")))
                                    {
                                        update_data_size = reader.ReadElementContentAsLong();
                                    }
                                }
                            }
                        }
                        size = update_data_size + ota_size;
                        // A zero total, whether from no match or from zero-sized entries, falls
                        // back to the first size line in the raw text of filelist.xml.
                        if (size == 0)
                        {
                            size = GetFullSizeFromString(url);
                        }
                        repeat = false;
                        return size;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    repeat = false;
                }

            }
            while (repeat);

            return 0;
        }

        /// <summary>
        /// Sums up to three sizes from filelist.xml: the first OTA archive (update.zip or
        /// update_sign.zip), the first other .zip whose path has neither public nor update.zip, and
        /// the first .zip whose path has both public and update. Example: update.zip at 1000,
        /// update_full_base.zip at 5000 and update_data_public.zip at 300 give 6300.
        /// </summary>
        public long XmlGetFullSizeAll(string url)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url.Replace("changelog.xml", "filelist.xml"));
                    webRequest.Timeout = timeout;

                    Console.WriteLine(url);

                    using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        reader.XmlResolver = null;
                        string element = null;
                        long size = 0;
                        long size_public = 0;

                        bool ota_check = false;
                        bool package_check = false;
                        bool package_public_check = false;

                        while (reader.Read())
                        {
                            if (reader.NodeType.Equals(XmlNodeType.Element))
                            {
                                if (reader.Name.Equals("spath"))
                                {
                                    element = reader.ReadElementContentAsString().ToLower();
                                }
                                if (reader.Name == "size")
                                {
                                    // Each read sits in its own try, so a value that fails to
                                    // parse leaves its flag unset and a later matching entry can
                                    // still fill that slot.
                                    if (!ota_check)
                                    {
                                        if (element.Contains("update.zip") || element.Contains("update_sign.zip"))
                                        {
                                            try
                                            {
                                                size += reader.ReadElementContentAsLong();
                                                ota_check = true;
                                            }
                                            catch (Exception)
                                            {

                                            }
                                        }
                                    }
                                    if (!package_check && element.Contains(".zip") && !element.Contains("public") && !element.Contains("update.zip"))
                                    {
                                        try
                                        {
                                            size += reader.ReadElementContentAsLong();
                                            package_check = true;
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                    if (!package_public_check && element.Contains(".zip") && element.Contains("public") && element.Contains("update"))
                                    {
                                        try
                                        {
                                            size_public += reader.ReadElementContentAsLong();
                                            package_public_check = true;
                                        }
                                        catch (Exception)
                                        {

                                        }
                                    }
                                }
                            }
                        }
                        // The public package is summed separately and added last; a zero total
                        // again falls back to the raw-text size.
                        size += size_public;
                        if (size == 0)
                        {
                            size = GetFullSizeFromString(url);
                        }
                        repeat = false;
                        return size;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    repeat = false;
                }

            }
            while (repeat);

            return 0;
        }

        /// <summary>
        /// Returns the first line containing "&lt;size&gt;", with the tags removed, or 0 when no line
        /// has one. Uppercase tags pass the lowercase check but are not stripped, so long.Parse
        /// throws. Surrounding whitespace is allowed by long.Parse. A failure clears the repeat
        /// flag and gives 0.
        /// </summary>
        private long GetFullSizeFromString(string url)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    // Callers pass their original url, so the changelog.xml to filelist.xml
                    // replacement happens here too; a url without changelog.xml is requested
                    // unchanged.
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url.Replace("changelog.xml", "filelist.xml"));
                    webRequest.Timeout = timeout;
                    using (StreamReader reader = new StreamReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        string[] lines = reader.ReadToEnd().Split('\n');
                        foreach (string line in lines)
                        {
                            if (line.ToLower().Contains("<size>"))
                            {
                                long size = long.Parse(line.Replace("<size>", "").Replace("</size>", ""));
                                repeat = false;
                                return size;
                            }
                        }
                        repeat = false;
                    }                        
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    repeat = false;
                }

            }
            while (repeat);

            return 0;
        }

        /// <summary>
        /// Returns the value of the last point-version element, and stays false when there is none.
        /// Text that bool.Parse rejects throws, which the catch also turns into false.
        /// </summary>
        public bool XmlGetPointVersion(string url)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                    webRequest.Timeout = timeout;
                    using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        reader.XmlResolver = null;
                        bool result = false;

                        while (reader.Read())
                        {
                            if (reader.NodeType.Equals(XmlNodeType.Element) && reader.Name == "point-version")
                            {
                                result = bool.Parse(reader.ReadElementContentAsString().ToLower());
                            }
                        }
                        repeat = false;
                        return result;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    repeat = false;
                }
            }
            while (repeat);

            return false;
        }

        /// <summary>
        /// Builds a type label from the given size, the package count and the point-version flag. A
        /// size strictly above FFConsts.OTA_FULL_SIZE picks FULL_OTA, otherwise OTA, so an equal
        /// size counts as OTA. Example: a size over the threshold, two packages and point-version
        /// true give FULL_OTA-MULTI_FILE-POINT_VERSION, with each part being that constant's value.
        /// </summary>
        public string XmlGetType(string url, long size)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                    webRequest.Timeout = timeout;
                    using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        reader.XmlResolver = null;
                        bool pointVersion = false;
                        string result = "";
                        while (reader.Read())
                        {
                            // The same last-wins parse as XmlGetPointVersion, done inline on this
                            // response instead of sending another request.
                            if (reader.NodeType.Equals(XmlNodeType.Element) && reader.Name == "point-version")
                            {
                                pointVersion = bool.Parse(reader.ReadElementContentAsString().ToLower());
                            }
                        }

                        result = size > FFConsts.OTA_FULL_SIZE ? FFConsts.FULL_OTA : FFConsts.OTA;

                        // This sends a further request for filelist.xml; its failure result of 0
                        // adds no MULTI_FILE part.
                        if (XmlGetCountPackages(url) > 1)
                        {
                            result += "-" + FFConsts.MULTI_FILE;
                        }

                        if (pointVersion)
                        {
                            result += "-" + FFConsts.POINT_VERSION;
                        }
                        repeat = false;
                        return result; 
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    repeat = false;
                }

            }
            while (repeat);

            return null;
        }

        /// <summary>
        /// Collects one ChangelogEnum per language element, pairing its name attribute with the
        /// text of its feature elements, each followed by two Environment.NewLine. Example:
        /// features A and B give A and B, each followed by two line breaks. repeat starts false, so
        /// the body runs once, and a caught failure returns null rather than the entries gathered
        /// so far.
        /// </summary>
        public List<ChangelogEnum> XmlGetChangelog(string url)
        {
            List<ChangelogEnum> arrChangelog = new List<ChangelogEnum>();
            bool repeat = false;
            do
            {
                // The request is created outside the try, so a malformed url throws from
                // WebRequest.Create to the caller instead of being logged.
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webRequest.Timeout = timeout;
                try
                {
                    using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        reader.XmlResolver = null;
                        string nodeName = null;
                        string Changelog = null;
                        while (reader.Read())
                        {
                            // This name test ignores case, while the ReadToFollowing calls below
                            // match features and feature exactly.
                            if (reader.Name.ToLower().Equals("language"))
                            {
                                nodeName = reader.GetAttribute("name");
                                // ReadSubtree confines the inner reads to this language element,
                                // so the feature search cannot run on into the next language.
                                XmlReader inner = reader.ReadSubtree();
                                while (inner.Read())
                                {
                                    // Reset on each pass. A language with no features element
                                    // breaks out with null text, and for the first feature null +=
                                    // text starts from an empty string.
                                    Changelog = null;
                                    if (!inner.ReadToFollowing("features"))
                                        break;
                                    while (inner.ReadToFollowing("feature"))
                                    {
                                        Changelog += inner.ReadElementContentAsString() + Environment.NewLine + Environment.NewLine;
                                    }
                                }
                                arrChangelog.Add(new ChangelogEnum(nodeName, Changelog));
                            }
                        }
                        return arrChangelog;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                }
            }
            while (repeat);
            return null;
        }

        /// <summary>
        /// Builds a download URL for each vendorInfo element by replacing filelist.xml with
        /// subpath/package; an end tag, which has no attributes, is passed over. A missing subpath
        /// attribute counts as an empty one. An error is logged and the URLs collected so far are
        /// returned.
        /// </summary>
        public List<string> XmlGetPacakgesList(string url)
        {
            List<string> result = new List<string>();
            // Created outside the try, so a malformed url throws to the caller; there is no repeat
            // loop in this method.
            HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
            webRequest.Timeout = timeout;
            try
            {
                using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.Name.ToLower().Equals("vendorinfo") && reader.HasAttributes)
                        {
                            string path = reader.GetAttribute("subpath") ?? "";
                            if (!path.Equals(""))
                            {
                                path += "/";
                            }
                            // The file name comes from package, then fulldatafile, then
                            // incrementdatafile. If all three are missing, appending null adds
                            // nothing and the URL ends at the subpath. Example: subpath full and
                            // package update.zip turn .../filelist.xml into .../full/update.zip.
                            string package = reader.GetAttribute("package");
                            if (package == null)
                            {
                                package = reader.GetAttribute("fulldatafile");
                            }
                            
                            if (package == null)
                            {
                                package = reader.GetAttribute("incrementdatafile");
                            }
                            
                            path += package;
                            
                            result.Add(url.Replace("filelist.xml", path));
                        }
                    }
                    return result;
                }
            }
            catch (Exception e) { Logger.e(e.Message); }

            return result;
        }

        /// <summary>
        /// Returns the distinct first-two-part prefixes of vendorInfo name attributes, skipping
        /// empty names and the name common. Names with no dash are dropped. Example: AAA-B1-C2 and
        /// AAA-B1-C3 both give AAA-B1, which appears once.
        /// </summary>
        public List<string> XmlGetFirmareVariants(string url)
        {
            List<string> result = new List<string>();
            // Created outside the try, so a malformed url throws to the caller.
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Timeout = timeout;
            try
            {
                using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.Name.ToLower().Equals("vendorinfo") && reader.HasAttributes)
                        {
                            string version = reader.GetAttribute("name");
                            if (version != null && version.Length > 0 && !version.Equals("common"))
                            {
                                string[] temp = version.Split('-');
                                if (temp.Length >= 2)
                                    result.Add(temp[0] + "-" + temp[1]);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }

            // Exceptions while reading are swallowed without logging, so whatever was collected
            // before a failure is still de-duplicated and returned.
            if (result.Count > 0)
            {
                result = result.Distinct().ToList();
            }
            return result;
        }

        /// <summary>
        /// Counts the spath entries that contain neither changelog.xml nor precheck-script. Unlike
        /// the lowercased size lookups, the match here is case-sensitive. Example: changelog.xml,
        /// update.zip and update_full_base.zip count as 2, which makes XmlGetType add MULTI_FILE.
        /// </summary>
        private int XmlGetCountPackages(string url)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url.Replace("changelog.xml", "filelist.xml"));
                    webRequest.Timeout = timeout;
                    using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                    {
                        reader.XmlResolver = null;
                        string element = "";
                        int size = 0;

                        while (reader.Read())
                        {
                            if (reader.NodeType.Equals(XmlNodeType.Element) && reader.Name == "spath")
                            {
                                element = reader.ReadElementContentAsString();
                                if (!element.Contains("changelog.xml") && !element.Contains("precheck-script"))
                                {
                                    size++;
                                }
                            }
                        }
                        repeat = false;
                        return size;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    repeat = false;
                }

            }
            while (repeat);

            return 0;
        }

        /// <summary>
        /// Uses the HTTP Last-Modified header, which HttpWebResponse gives in local time, formatted
        /// as yyyy.MM.dd by padding single digits with a zero, e.g. 2019.03.07. As in the other
        /// lookups, a failure clears the repeat flag and gives null.
        /// </summary>
        public string GetLastModified(string url)
        {
            bool repeat = repeatedRequest;
            do
            {
                try
                {
                    HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                    webRequest.Timeout = timeout;
                    using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
                    {
                        string day = "0";
                        string month = "0";
                        if (response.LastModified.Month.ToString().Length == 1)
                        {
                            month += response.LastModified.Month.ToString();
                        }
                        else
                        {
                            month = response.LastModified.Month.ToString();
                        }

                        if (response.LastModified.Day.ToString().Length == 1)
                        {
                            day += response.LastModified.Day.ToString();
                        }
                        else
                        {
                            day = response.LastModified.Day.ToString();
                        }
                        string date = response.LastModified.Year.ToString() + "." + month + "." + day;
                        repeat = false;
                        return date;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    repeat = false;
                }

            }
            while (repeat);

            return null;
        }

        /// <summary>
        /// Reports whether url can be fetched and read to the end as well-formed XML, and logs any
        /// network or parse error and returns false. Unlike most lookups, the request is created
        /// inside the try, so a malformed url also gives false.
        /// </summary>
        public bool XmlCheckCorrect(string url)
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.Timeout = timeout;
                using (XmlTextReader reader = new XmlTextReader(webRequest.GetResponse().GetResponseStream()))
                {
                    reader.XmlResolver = null;
                    // The empty body turns this into a loop of Read calls, and only the end of the
                    // document stops it with true.
                    do
                    {

                    }
                    while (reader.Read());
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
                return false;
            }
        }
    }
}
