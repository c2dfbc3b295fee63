// Stand-in for UnityEngine.SystemInfo: this machine's names.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string deviceModel
        {
            // This value is fixed here, while Unity reports the real device model.
            get { return "PC"; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }
    }
}
