/*
 * Resolves where per-user option files live. DataFolder builds a folder under the roaming
 * application-data folder and creates it if it is missing. GetOptionsFilePath then adds a base
 * name and ".xml" to that folder.
 */
using System;
using System.IO;

namespace BradeBex.General
{
    public static class FileUtil
    {
        /// <summary>
        /// The per-user data folder, ending with a directory separator; created if missing.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BradeBex");
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                return folder + Path.DirectorySeparatorChar;
            }
        }

        public static string GetOptionsFilePath(string baseName)
        {
            // Plain concatenation works because DataFolder always ends with a directory separator.
            return DataFolder + baseName + ".xml";
        }
    }
}
