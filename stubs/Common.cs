// Working replacement for the one call PosIO makes of the maker's Alien.ClassLibrary, which no
// registry serves: Common.GetProfileString reads an INI file as Windows' GetPrivateProfileString does.
using System;
using System.IO;

namespace Alien.ClassLibrary
{
    public class Common
    {
        /// <summary>
        /// The trimmed value of key in section (both names case-insensitive); "" when the file, the
        /// section or the key is missing. A backslash in fileName is a directory separator.
        /// </summary>
        public static string GetProfileString(string section, string key, string fileName)
        {
            fileName = fileName.Replace('\\', '/');
            if (!File.Exists(fileName))
                return "";
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith("["))
                    inSection = string.Equals(line.Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase);
                else if (inSection && eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(eq + 1).Trim();
            }
            return "";
        }
    }
}
