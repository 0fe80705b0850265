// Stand-in for the Android host: the Android.OS types that the app calls, describing this machine.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        O = 26,
    }

    public static class Build
    {
        public static string Brand => RuntimeInformation.OSDescription;
        public static string Device => Environment.MachineName;
        public static string Model => RuntimeInformation.OSArchitecture.ToString();
        public static string Id => RuntimeInformation.RuntimeIdentifier;
        public static string Product => RuntimeInformation.FrameworkDescription;

        public static class VERSION
        {
            /// <summary>
            /// Settable here so tests can imitate an older version; Android's SDK_INT is a fixed
            /// value of the device.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.O;
            public static string Sdk => ((int)SdkInt).ToString();
            public static string Release => Environment.OSVersion.Version.ToString();
            public static string Incremental => Environment.OSVersion.VersionString;
        }
    }

    public class Bundle
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public void PutString(string key, string value) { map[key] = value; }
        public ICollection<string> KeySet() { return map.Keys; }
        public object Get(string key) { return map.GetValueOrDefault(key); }
    }
}
