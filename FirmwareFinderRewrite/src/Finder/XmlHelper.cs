/*
 * Builds a FirmwareEnum describing one firmware release from its changelog URL. GetFirmwareInfo
 * downloads the changelog and the matching filelist, which is the same URL with "changelog"
 * replaced by "filelist". From these it derives the model name, the model variants, the
 * point-version flag, the package size and type, the publish date and the numbers in the URL path.
 * The model comes from the first package that yields one, else from the changelog's component
 * version, else from text cut out of the changelog or the URL. Requests read the static timeout in
 * seconds, and the retrying loops read the repeat flag; both are set through the two setters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace FirmwareFinderRewrite.Finder
{
    class XmlHelper
    {
        /// <summary>
        /// Loops that start from this flag make one attempt when it is false and up to 10 attempts
        /// when it is true.
        /// </summary>
        private static bool repeatedRequests = true;
        /// <summary>
        /// Given in seconds and multiplied by 1000, because HttpWebRequest.Timeout is in
        /// milliseconds.
        /// </summary>
        private static int requestTimeout = 1;

        public static void SetRepeatedRequests(bool repeat)
        {
            repeatedRequests = repeat;
        }

        public static void SetTimeout(int timeout)
        {
            requestTimeout = timeout;
        }

        public static FirmwareEnum GetFirmwareInfo(string url)
        {
            // The first attempt always runs. A thrown request is logged and, while repeats are on,
            // tried again until 10 attempts are used; if every attempt fails, the method returns
            // null below.
            bool doWork1 = repeatedRequests;
            int attemptsCount = 10;
            Stream xmlStream = null;
            do
            {
                try
                {
                    HttpWebRequest req1 = (HttpWebRequest)HttpWebRequest.Create(url);
                    req1.Timeout = requestTimeout * 1000;
                    xmlStream = req1.GetResponse().GetResponseStream();
                    doWork1 = false;

                }
                catch (Exception ex)
                {
                    Logger.e(ex.Message);
                }
                attemptsCount--;
                if (attemptsCount <= 0)
                {
                    doWork1 = false;
                }
            }
            while (doWork1);

            if (xmlStream == null)
            {
                return null;
            }

            // The changelog is read into one string because several helpers below parse it
            // separately.
            string xmlString = new StreamReader(xmlStream).ReadToEnd();
            xmlStream.Dispose();

            // This loop starts with doWork1 set to true, so the filelist fetch retries up to 10
            // attempts whatever the repeat flag is.
            doWork1 = true;
            attemptsCount = 10;
            Stream xmlStream1 = null;
            do
            {
                try
                {
                    HttpWebRequest req1 = (HttpWebRequest)HttpWebRequest.Create(url.Replace("changelog", "filelist"));
                    req1.Timeout = requestTimeout * 1000;
                    xmlStream1 = req1.GetResponse().GetResponseStream();
                    doWork1 = false;

                }
                catch (Exception ex)
                {
                    Logger.e(ex.Message);
                }
                attemptsCount--;
                if (attemptsCount <= 0)
                {
                    doWork1 = false;
                }
            }
            while (doWork1);

            if (xmlStream1 == null)
            {
                return null;
            }

            string xmlString1 = new StreamReader(xmlStream1).ReadToEnd();
            xmlStream1.Dispose();

            List<string> packagesList = GetPacakgesList(url.Replace("changelog", "filelist"), xmlString1);
            string defaultFirmware = string.Empty;
            // Reading the package headers is tried first; the changelog decides the model only
            // when that yields null.
            string modelFromPackage = GetModelFromPackage(packagesList);
            if (modelFromPackage == null)
            {
                try
                {
                    // A throw here, such as from a component with no version attribute, is caught
                    // below, and the model is then cut out of the URL instead.
                    defaultFirmware = GetFirmwareName(xmlString);
                    if (defaultFirmware == null || defaultFirmware == string.Empty)
                    {
                        defaultFirmware = GetModelFromString(xmlString);
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                    defaultFirmware = GetModelFromString(url);
                }
            }
            else
            {
                defaultFirmware = modelFromPackage;
            }

            // Variants come from the filelist, and GenerateFullModelsList combines them with the
            // model found above into full names.
            var variantsList = GetModelVariants(xmlString1);
            var firmwareVariants = GenerateFullModelsList(defaultFirmware, variantsList);
            bool pointVersion = GetPointVersion(xmlString);
            long size = GetSize(xmlString1);

            string packagesType = GetPackageType(GetCountPackages(xmlString1), pointVersion, size);
            string publishDate = GetLastModifiedDate(url);

            int gNumber = 0;
            int gVersion = 0;
            int vVersion = 0;
            int fNumber = 0;
            // Path segments are read by their first letter: "G1234" gives 1234, "g104" gives 104,
            // "v56789" gives 56789 and "f1" gives 1. Replace removes every copy of the letter
            // before parsing. Segments containing "files" or "full" are skipped because they also
            // start with f.
            string[] urlParsed = url.Split('/');
            foreach (string part in urlParsed)
            {
                if (!part.Contains("files") && !part.Contains("full"))
                {
                    if (part.StartsWith("G"))
                    {
                        gNumber = int.Parse(part.Replace("G", String.Empty));
                    }
                    else if (part.StartsWith("g"))
                    {
                        gVersion = int.Parse(part.Replace("g", String.Empty));
                    }
                    else if (part.StartsWith("v"))
                    {
                        vVersion = int.Parse(part.Replace("v", String.Empty));
                    }
                    else if (part.StartsWith("f"))
                    {
                        fNumber = int.Parse(part.Replace("f", String.Empty));
                    }
                }
            }

            return new FirmwareEnum(url, url.Replace("changelog", "filelist"),
                gNumber, gVersion, vVersion, fNumber, GetModel(String.Join(",", firmwareVariants)),
                firmwareVariants, pointVersion, size, packagesType, publishDate);
        }

        /// <summary>
        /// Returns the first entry of UserData.modelsList that occurs anywhere in the text,
        /// ignoring case, or an empty string when none does. List order decides between entries
        /// that overlap.
        /// </summary>
        private static string GetModel(string defaultFirmware)
        {
            foreach (string modelPart in UserData.modelsList)
            {
                if (defaultFirmware.ToUpper().Contains(modelPart.ToUpper()))
                {
                    return modelPart;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Takes the version attribute of the last component element. When that is empty, it
        /// repeats the search over elements spelled "componet". Malformed XML, or a matched element
        /// without a version attribute, throws to the caller.
        /// </summary>
        private static string GetFirmwareName(string xmlString)
        {
            string componentValue = string.Empty;
            XDocument document = XDocument.Parse(xmlString);
            var components1 = document.Descendants("component").Select(entry => new
            {
                Value = entry.Attribute("version").Value,
            }).ToList();
            foreach (var component in components1)
            {
                componentValue = component.Value;
            }

            if (componentValue == null || componentValue == string.Empty)
            {
                var components2 = document.Descendants("componet").Select(entry => new
                {
                    Value = entry.Attribute("version").Value,
                }).ToList();
                foreach (var component in components2)
                {
                    componentValue = component.Value;
                }
            }

            return componentValue;
        }

        /// <summary>
        /// Collects the name attribute of each vendorInfo element, matching the element name
        /// regardless of case and skipping "common". It keeps the first two dash-separated parts,
        /// so "AAA-L29C-x" becomes "AAA-L29C"; names with fewer than two parts are dropped.
        /// Duplicates are removed, and a parse error ends the scan with whatever was already
        /// collected.
        /// </summary>
        private static List<string> GetModelVariants(string xmlString)
        {
            List<string> modelVariantsList = new List<string>();

            try
            {
                using (XmlTextReader reader = new XmlTextReader(new StringReader(xmlString)))
                {
                    // A null XmlResolver stops the reader from fetching external DTDs or entities.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.Name.ToLower().Equals("vendorinfo") && reader.HasAttributes)
                        {
                            string attrValue = reader.GetAttribute("name");
                            if (attrValue != null && attrValue.Length > 0 && !attrValue.Equals("common"))
                            {
                                string[] variantTokens = attrValue.Split('-');
                                if (variantTokens.Length >= 2)
                                    modelVariantsList.Add(variantTokens[0] + "-" + variantTokens[1]);
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
            if (modelVariantsList.Count > 0)
            {
                modelVariantsList = modelVariantsList.Distinct().ToList();
            }
            return modelVariantsList;
        }

        /// <summary>
        /// Returns the text between the first `&lt;component name="TCPU" version="` and the last
        /// `"/&gt;`. With the prefix at index 0 and the last `"/&gt;` at 40, indexOfBackward is 41
        /// and the length is 41 − 32 − 1 = 8, so characters 32 to 39 come back. Any exception is
        /// logged and gives null.
        /// </summary>
        private static string GetModelFromString(string xmlString)
        {
            try
            {
                string indexOfStrForward = "<component name=\"TCPU\" version=\"";
                string indexOfStrBackward = "\"/>";

                int indexOfForward = xmlString.IndexOf(indexOfStrForward);
                int indexOfBackward = xmlString.LastIndexOf(indexOfStrBackward) - indexOfForward + 1;

                return xmlString.Substring(indexOfForward + indexOfStrForward.Length, indexOfBackward - indexOfStrForward.Length - 1);
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }
            return null;
        }

        /// <summary>
        /// Получить параметр pointversion
        /// </summary>
        private static bool GetPointVersion(string xmlString)
        {
            // Uses the text of the last point-version element, which bool.Parse accepts as "true"
            // or "false" in any case. With no such element the result is false; any other text or
            // a parse error is logged and also gives false.
            try
            {
                bool isPointVersion = false;
                XDocument document = XDocument.Parse(xmlString);
                var components = document.Descendants("point-version").Select(entry => new
                {
                    Value = entry.Value,
                })
                .ToList();
                foreach (var component in components)
                {
                    isPointVersion = bool.Parse(component.Value);
                }
                return isPointVersion;
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }
            return false;
        }

        /// <summary>
        /// Узнать размер ota-пакетов в byte
        /// </summary>
        private static long GetSize(string xmlString)
        {
            // Sums the size elements that follow a spath naming a .zip file without "public" in
            // it. Each spath is lowercased first, so these checks ignore case.
            try
            {
                using (XmlTextReader reader = new XmlTextReader(new StringReader(xmlString)))
                {
                    reader.XmlResolver = null;
                    string lastSpath = null;
                    long size = 0;
                    int counter = 0;
                    while (reader.Read())
                    {
                        if (reader.NodeType.Equals(XmlNodeType.Element))
                        {
                            if (reader.Name.Equals("spath"))
                            {
                                lastSpath = reader.ReadElementContentAsString().ToLower();
                            }
                            // This is a separate if, not an else: after ReadElementContentAsString
                            // the reader already sits on the next node, and this check sees that
                            // node without another Read.
                            if (reader.Name == "size" && lastSpath.Contains(".zip") && !lastSpath.Contains("public"))
                            {
                                counter++;
                                size += reader.ReadElementContentAsLong();
                            }
                        }
                    }
                    // With several packages the sum becomes twice the integer average. For
                    // example, sizes 100, 200 and 301 sum to 601, average 200, and give 400; a
                    // single package keeps its own size.
                    if (counter > 1)
                    {
                        size = ((size / counter) * 2);
                    }

                    if (size == 0)
                    {
                        // Reads the first line containing <size> and parses it with the tags
                        // stripped. Surrounding whitespace is allowed by long.Parse; anything
                        // else left on that line makes it throw and ends in the catch returning 0.
                        string[] lines = xmlString.Split('\n');
                        foreach (string line in lines)
                        {
                            if (line.ToLower().Contains("<size>"))
                            {
                                return long.Parse(line.Replace("<size>", "").Replace("</size>", ""));
                            }
                        }
                    }
                    return size;
                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message);
            }
            return 0;
        }
        /// <summary>
        /// Получить количество пакетов OTA
        /// </summary>
        private static int GetCountPackages(string xmlString)
        {
            // Counts the spath elements whose text names neither changelog.xml nor
            // precheck-script. There is no catch here, so a parse error propagates out of
            // GetFirmwareInfo.
            using (XmlTextReader reader = new XmlTextReader(new StringReader(xmlString)))
            {
                reader.XmlResolver = null;
                string spath = "";
                int size = 0;
                while (reader.Read())
                {
                    if (reader.NodeType.Equals(XmlNodeType.Element))
                    {
                        if (reader.Name == "spath")
                        {
                            spath = reader.ReadElementContentAsString();
                            if (!spath.Contains("changelog.xml") && !spath.Contains("precheck-script"))
                            {
                                size++;
                            }
                        }
                    }
                }
                return size;
            }
        }
        /// <summary>
        /// Example: size 2,000,000,000, three packages and point version on give "FullOTA-MF-PV".
        /// Size 500,000,000, one package and no point version give "OTA". FullOTA needs strictly
        /// more than 1,500,000,000 bytes.
        /// </summary>
        private static string GetPackageType(int countPackages, bool pointVersion, long size)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(size > 1500000000 ? "FullOTA" : "OTA");
            if (countPackages > 1)
            {
                stringBuilder.Append("-MF");
            }
            if (pointVersion)
            {
                stringBuilder.Append("-PV");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds one download URL per vendorInfo node by replacing "filelist.xml" in the filelist
        /// URL. The replacement is the subpath plus "/" when present, then a file name from
        /// package, else fulldatafile, else incrementdatafile. For example, subpath "sub" with
        /// package "update.zip" puts "sub/update.zip" in place of filelist.xml. An exception is
        /// logged and the URLs gathered so far are returned.
        /// </summary>
        private static List<string> GetPacakgesList(string url, string xmlString)
        {
            List<string> packagesList = new List<string>();
            try
            {
                using (XmlTextReader reader = new XmlTextReader(new StringReader(xmlString)))
                {
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.Name.ToLower().Equals("vendorinfo"))
                        {
                            string packageUrl = reader.GetAttribute("subpath");
                            if (!packageUrl.Equals(""))
                                packageUrl += "/";
                            string fileName = reader.GetAttribute("package");
                            if (fileName == null)
                                fileName = reader.GetAttribute("fulldatafile");
                            if (fileName == null)
                                fileName = reader.GetAttribute("incrementdatafile");
                            packageUrl += fileName;
                            packagesList.Add(url.Replace("filelist.xml", packageUrl));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message ?? "");
            }
            return packagesList;
        }

        /// <summary>
        /// Fetches only bytes 0 to 1000 of each package with a Range request and reads them as
        /// text. In the zip format each local file header begins with "PK", so the text between the
        /// first "VERSION.mbn" and the next "PK" is taken, trimmed, as the model. The first package
        /// containing both markers decides; a failed request ends the whole search with null.
        /// </summary>
        private static string GetModelFromPackage(List<string> urls)
        {
            try
            {
                foreach (string url in urls)
                {
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                    request.AddRange(0, 1000);
                    request.Timeout = requestTimeout * 1000;
                    using (WebResponse response = request.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            string text = reader.ReadToEnd();
                            if (text.Contains("VERSION.mbn") && text.Contains("PK"))
                            {
                                string[] tok = text.Split(new string[] { "VERSION.mbn" }, StringSplitOptions.None);
                                if (tok.Length >= 1)
                                {
                                    tok = tok[1].Split(new string[] { "PK" }, StringSplitOptions.None);
                                    return tok[0].Trim();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.e(e.Message ?? "");
            }
            return null;
        }

        /// <summary>
        /// Returns the Last-Modified date as year.MM.dd with month and day padded to two digits,
        /// e.g. month 3 becomes "03". When repeats are on, it retries until a response arrives, at
        /// most 10 attempts.
        /// </summary>
        private static string GetLastModifiedDate(string url)
        {
            bool doWork = repeatedRequests;
            int attemptsCount = 10;
            do
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                    // Seconds, multiplied by 1000 as in the other requests.
                    request.Timeout = requestTimeout * 1000;

                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        string d = "0";
                        string m = "0";

                        if (response.LastModified.Month.ToString().Length == 1)
                        {
                            m += response.LastModified.Month.ToString();
                        }
                        else
                        {
                            m = response.LastModified.Month.ToString();
                        }

                        if (response.LastModified.Day.ToString().Length == 1)
                        {
                            d += response.LastModified.Day.ToString();
                        }
                        else
                        {
                            d = response.LastModified.Day.ToString();
                        }

                        string result = response.LastModified.Year.ToString() + "." + m + "." + d;
                        doWork = false;
                        return result;
                    }
                }
                catch (Exception e)
                {
                    Logger.e(e.Message);
                }
                attemptsCount--;
                if (attemptsCount <= 0)
                {
                    doWork = false;
                }
            }
            while (doWork);
            // Reached only when every attempt threw, giving a null date.
            return null;
        }

        private static List<string> GenerateFullModelsList(string defaultFirmware, List<string> firmwareVariants)
        {
            List<string> result = new List<string>();
            string variant = string.Empty;

            foreach (string firmware in firmwareVariants)
            {
                if (Regex.Match(defaultFirmware, "[L][X][0-9]").Success)
                {
                    result.Add(Utils.FixAndroid8Model(defaultFirmware));
                    // A trailing capital, such as the C in "ABC-L21C", is dropped, so "L21"
                    // replaces the match.
                    if (Regex.Match(firmware.Substring(firmware.Length - 1, 1), "[A-Z]").Success)
                    {
                        string rfirmware = firmware.Remove(firmware.Length - 1);
                        defaultFirmware = new Regex("[L][X][0-9]").Replace(defaultFirmware, rfirmware.Split('-')[1]);
                    }
                    else
                    {
                        defaultFirmware = new Regex("[L][X][0-9]").Replace(defaultFirmware, firmware.Split('-')[1]);
                    }

                }

                if (Regex.Match(defaultFirmware, "[L][A][0-9]").Success)
                {
                    result.Add(Utils.FixAndroid8Model(defaultFirmware));
                    if (Regex.Match(firmware.Substring(firmware.Length - 1, 1), "[A-Z]").Success)
                    {
                        string rfirmware = firmware.Remove(firmware.Length - 1);
                        defaultFirmware = new Regex("[L][A][0-9]").Replace(defaultFirmware, rfirmware.Split('-')[1]);
                    }
                    else
                    {
                        defaultFirmware = new Regex("[L][A][0-9]").Replace(defaultFirmware, firmware.Split('-')[1]);
                    }

                }

                if (defaultFirmware.Contains(firmware))
                {
                    variant = firmware;
                    break;
                }
            }

            // With no variant matched, only the LX or LA forms already added are returned.
            if (variant != string.Empty)
            {
                foreach (string firmware in firmwareVariants)
                {
                    result.Add(Utils.FixAndroid8Model(defaultFirmware.Replace(variant, firmware)));
                }
            }

            return result;
        }
    }
}
