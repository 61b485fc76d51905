using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace FirmwareFinderRewrite.Finder
{
    internal class NetworkHelper
    {
        /// <summary>
        /// Settings shared by all threads: with repeats off, only one attempt is made.
        /// </summary>
        private static bool repeatedRequests = true;
        private static int requestTimeout = 1;

        public static void SetRepeatedRequests(bool repeat)
        {
            repeatedRequests = repeat;
        }

        /// <summary>
        /// The timeout is in seconds; CheckURLAccess multiplies it by 1000.
        /// </summary>
        public static void SetTimeout(int timeout)
        {
            requestTimeout = timeout;
        }

        /// <summary>
        /// Sends a HEAD request so the package is not downloaded. Returns true only on 200 OK and
        /// false on 404. Any other status or a failed request is retried when repeats are on, up to
        /// 10 attempts, and ends as false after one try when they are off.
        /// </summary>
        public static async Task<bool> CheckURLAccess(string url)
        {
            bool doWork = repeatedRequests;
            int attemptsCount = 10;
            do
            {
                try
                {
                    using (var client = new HttpClient())
                    {
                        // Converts seconds to milliseconds; the default is one second.
                        client.Timeout = TimeSpan.FromMilliseconds(requestTimeout * 1000);
                        using (var request = new HttpRequestMessage(HttpMethod.Head, new Uri(url)))
                        using (var response = await client.SendAsync(request))
                        {
                            if (response.StatusCode == HttpStatusCode.NotFound)
                            {
                                doWork = false;
                                return false;
                            }
                            else if (response.StatusCode == HttpStatusCode.OK)
                            {
                                doWork = false;
                                return true;
                            }
                        }
                    }
                }
                catch (Exception wex)
                {
                    Logger.e(wex.Message);
                }
                attemptsCount--;
                if (attemptsCount <= 0)
                {
                    doWork = false;
                }
            } while (doWork);
            return false;
        }
    }
}
