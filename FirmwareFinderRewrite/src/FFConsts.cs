/*
 * Holds the fixed server addresses, query formats, file paths, limits and labels that the other
 * classes read; it has no state and no methods. Strings with {0}-style slots are filled by
 * String.Format, so the slot numbers fix the order in which callers pass values, and a format
 * given fewer values than its highest slot throws.
 */
namespace FirmwareFinderRewrite
{
    internal class FFConsts
    {
        public const string CALNOZA_SITE_LINK = "http://ff-site.example/hwmtsite";
        public const string PHP_HOST_GET = "http://ff-data.example/projects/hwff/info/ff_get_data.php";
        public const string PHP_HOST_POST = "http://ff-data.example/projects/hwff/info/ff_post_data.php";
        public const string CALNOZA_MODEL_LIST = "http://ff-data.example/projects/hwff/models.list";
        public const string CALNOZA_VERSION = "http://ff-data.example/projects/hwff/current_version";
        public const string CALNOZA_UPDATER_LINK = "http://ff-data.example/projects/hwff/updates/FirmwareFinderUpdater.exe";
        public const string DYNDNS_CHECKIP = "http://checkip.dyndns.org";
        public const string IPIFY_CHECKIP = "https://api.ipify.org";

        public const string VIEW_FIRMWARE_PAGE_FORMAT = "http://ff-data.example/projects/hwff/info/ff_view_firmware.php?page={0}";
        public const string VIEW_FIRMWARE_FIND_FORMAT = "http://ff-data.example/projects/hwff/info/ff_view_firmware.php?find_model={0}";

        public const string GET_KNOWN_G_SMALL_VALUES_FORMAT = "http://ff-data.example/projects/hwff/info/ff_get_data.php?get_known_gsmall={0}";
        /// <summary>
        /// Filled with g_big then g_small by Utils.GetKnownVValues, which splits the reply on ';'
        /// into a list.
        /// </summary>
        public const string GET_KNOWN_V_VALUES_FORMAT = "http://ff-data.example/projects/hwff/info/ff_get_data.php?get_known_v_values={0},{1}";
        public const string GET_COMMON_FIRMWARES_JSON_LINK = "http://ff-data.example/projects/hwff/info/ff_get_data.php?page_json={0}&model_json={1}";
        public const string GET_ALL_MODELS_LINK = "http://ff-data.example/projects/hwff/info/ff_get_data.php?get_global_search=1";

        /// <summary>
        /// Utils.GetKnownFolders asks this server first, appending '?' and
        /// GET_KNOWN_FOLDERS_COMMAND, and falls back to PHP_HOST_GET with the same query when it
        /// fails.
        /// </summary>
        public const string HTTP_WEB_SERVER = "http://ff-data.example:8080";
        public const string GET_PUBLIC_IP = "http://ff-data.example/projects/hwff/info/ff_get_user_ip.php";

        public const string REGISTER_UPDATE_GET_INFO_FORMAT = "http://ff-data.example/projects/hwff/info/ff_register_update.php?public_ip={0}";
        public const string REGISTER_UPDATE_FORMAT = "http://ff-data.example/projects/hwff/info/ff_register_update.php?public_ip={0}&firmware={1}";

        public const string GET_MAX_V_VALUE_COMMAND = "get_max_v_value";
        public const string GET_KNOWN_FOLDERS_COMMAND = "get_known_folders";

        /// <summary>
        /// Nine slots: one value, then four pairs joined by '-' and separated by '|'. Example:
        /// values X,1,2,3,4,5,6,7,8 give "X|1-2|3-4|5-6|7-8".
        /// </summary>
        public const string FF_MANAGE_SEARCH_STIRNG_FORMAT = "{0}|{1}-{2}|{3}-{4}|{5}-{6}|{7}-{8}";

        /// <summary>
        /// Relative paths here and in SQLITE_DB_LOCATION and ERROR_LOGGER_FILE_PATH resolve against
        /// the process working directory, which need not be the folder of the executable.
        /// </summary>
        public const string FF_XML_CONFIG_LOCATION = "./config.xml";

        public const int FF_MIN_V_VALUE_PERIOD = 5000;
        public const int FF_MAX_V_VALUE_PERIOD = 1500;
        public const int FF_MIN_THREAD_COUNT = 1;


        /// <summary>
        /// Takes four values in the order G, g, v, f, and each lands right after its letter in the
        /// path, so G 1 and g 2 give "/G1/g2/".
        /// </summary>
        public const string URL_FORMAT_FOR_PHONE = "http://update.hicloud.com:8180/TDS/data/files/p3/s15/G{0}/g{1}/v{2}/f{3}/full/changelog.xml";

        public const int OTA_FULL_SIZE = 1500000000;

        public const string OTA = "OTA";
        public const string FULL_OTA = "FullOTA";
        public const string MULTI_FILE = "MF";
        public const string POINT_VERSION = "PV";


        public const string USER_AGENT = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Win64; x64; Trident/4.0; Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1) ;.NET CLR 2.0.50727; SLCC2; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; Tablet PC 2.0; .NET4.0C; .NET4.0E)";


        public const int THREAD_SLEEP = 50;
        public const int START_THREAD_SLEEP = 50;
        public const string CURRENT_SEARCH_VAULE_FORMAT = "G: {0}, g: {1}";

        public const string SQLITE_DB_LOCATION = "./finderDB.db";
        /// <summary>
        /// The slots are the current search value, the iteration count and the found firmware, in
        /// that order. The text is HTML, and String.Format inserts the values without escaping
        /// them.
        /// </summary>
        public const string FF_WEBSERVER_RESPONSE_FORMAT = "<html><body><h1>Firmware Finder Info</h1></br>Current search value:{0}</br>Itteration:{1}</br>Found firmware:{2}</body></html>";

        public const string UPDATER_FILE_LOCATION = "FirmwareFinderUpdater.exe";

        public const string EMUI5_PROXY_RESPONSE = "{\"status\":\"0\",\"autoPollingCycle\":\"1\",\"components\":[{\"name\":\"{0}\",\"version\":\"{1}\",\"versionID\":\"{2}\",\"description\":\"{3}\",\"ruleAttr\":\"\",\"createTime\":\"\",\"url\":\"{4}\",\"reserveUrl\":\"update8.hicloud.com\",\"componentID\":1,\"versionType\":\"1\",\"pointVersion\":\"{5}\"}],\"checkEnd\":\"{6}\"}";
        public const string ERROR_LOGGER_FILE_PATH = "./error.log";
    }
}
