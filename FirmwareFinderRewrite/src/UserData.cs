/*
 * Downloads the model list from the server line by line into the shared static modelsList. Each
 * call appends, so a second call repeats every entry, and network errors reach the caller.
 */
using System.Collections.Generic;
using System.IO;

namespace FirmwareFinderRewrite
{
    class UserData
    {
        public static List<string> modelsList = new List<string>();

        public static void LoadModelsList()
        {
             
                using (StreamReader reader = new StreamReader(Utils.GetWebClient().OpenRead(FFConsts.CALNOZA_MODEL_LIST)))
                {
                    while (!reader.EndOfStream)
                        modelsList.Add(reader.ReadLine());
                    reader.Close();
                }
        }
    }
}
