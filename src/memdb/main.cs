using System.Collections.Generic;
using System.IO;

namespace memdb
{
    public static class main
    {
        /// <summary>
        /// The settings file taxi.ini (key=value lines), loaded at start.
        /// </summary>
        public static Dictionary<string, string> INIFile = new Dictionary<string, string>();

        public static void LoadINIFile(string pFile)
        {
            INIFile = new Dictionary<string, string>();
            foreach (string _Line in File.ReadAllLines(pFile))
            {
                int _Index = _Line.IndexOf('=');
                if (_Index > 0 && !_Line.TrimStart().StartsWith(";"))
                    INIFile[_Line.Substring(0, _Index).Trim()] = _Line.Substring(_Index + 1).Trim();
            }
        }

        /// <summary>
        /// The drive's volume serial, as Windows tells it through WMI; elsewhere this throws.
        /// </summary>
        public static string GetHardDriveNumber(string pDrive)
        {
            using (System.Management.ManagementObject _Disk = new System.Management.ManagementObject("win32_logicaldisk.deviceid=\"" + pDrive + ":\""))
            {
                _Disk.Get();
                return _Disk["VolumeSerialNumber"].ToString();
            }
        }
    }
}
