/*
 * Field-only data holders shaped like server replies, with no methods. Two are firmware-check
 * replies, each with a status, a polling cycle and an array of components. The third is an auth
 * reply with a token, a device id and a list of approved versions.
 */
namespace FirmwareFinderRewrite
{
    /// <summary>
    /// Differs from EMUI4Response only by checkEnd and, in each component, by pointVersion.
    /// </summary>
    public class EMUI5Response
    {
        public string status;
        public string autoPollingCycle;
        public EMUI5ResponseComponents[] components;
        public string checkEnd;


        public class EMUI5ResponseComponents
        {
            public string name;
            public string version;
            public string versionID;
            public string description;
            public string ruleAttr;
            public string createTime;
            public string url;
            public string reserveUrl;
            /// <summary>
            /// componentID is the only numeric field in a component; every other field is a string.
            /// </summary>
            public int componentID;
            public string versionType;
            public string pointVersion;
        }
    }

    public class EMUI4Response
    {
        public string status;
        public string autoPollingCycle;
        public EMUI4ResponseComponents[] components;


        public class EMUI4ResponseComponents
        {
            public string name;
            public string version;
            public string versionID;
            public string description;
            public string ruleAttr;
            public string createTime;
            public string url;
            public string reserveUrl;
            public int componentID;
            public string versionType;
        }
    }

    public class AuthResponse
    {
        public string updateToken;
        public string deviceId;
        public ApproverVersionList[] approvedVersionList;


        /// <summary>
        /// One entry of approvedVersionList, with the version's id, status and number all held as
        /// strings.
        /// </summary>
        public class ApproverVersionList
        {
            public string versionId;
            public string status;
            public string versionNumber;
        }
    }
}
