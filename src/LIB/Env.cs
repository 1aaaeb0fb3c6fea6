/*
 * Reads and writes string values in an INI file through the Windows profile-string API, keyed by
 * section and key. The file path is fixed once, from the working directory at the time the class
 * is first used.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LANROTIX.LIB
{
    public static class Env
    {
        /// <summary>
        /// Changing the working directory later does not move this path.
        /// </summary>
        public static string FilePath = Directory.GetCurrentDirectory() + "\\" + "Env.ini";

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        public static string Read(string section, string key)
        {
            StringBuilder str = new StringBuilder(255);

            // A missing file, section or key gives "", and values longer than 254 characters are
            // truncated to fit the buffer.
            GetPrivateProfileString(section, key, "", str, 255, FilePath);
            return str.ToString();
        }

        public static short Write(string section, string key, string temp)
        {
            try
            {
                // A 1 means only that the call did not throw.
                WritePrivateProfileString(section, key, temp, FilePath);
                return 1;
            }
            catch
            {
                return 0;
            }
        }
    }
}
