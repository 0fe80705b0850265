/*
 * Reports a host as reachable when a GET to the given URL gets any HTTP answer within five
 * seconds, even an error status such as 404; a timeout or refused connection gives false. The
 * constructor keeps neither argument, so IsHostReachable uses only the host passed to it.
 */
using System;
using System.Net.Http;
using Android.Content;

namespace AttendanceSystem.Droid.Api
{
    /// <summary>
    /// Tells whether a host answers an HTTP request within a few seconds.
    /// </summary>
    public class Reachability
    {
        public Reachability(Context context, string host)
        {
        }

        public bool IsHostReachable(string host)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    client.GetAsync(host).Wait();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Host not reachable: " + ex.Message);
                return false;
            }
        }
    }
}
