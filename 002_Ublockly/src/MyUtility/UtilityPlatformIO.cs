/*
 * Writes bytes or text to a file, creating it or replacing whatever was there, and turns a file
 * system path into a file URL.
 */
using System.IO;
using UnityEngine;

namespace MyUtility
{
    public static class UtilityPlatformIO
    {
        public static void SaveToFile(string p_filePath, byte[] p_fileContents)
        {
            using (var fs = File.Open(p_filePath, FileMode.Create))
            {
                // FileMode.Create truncates an existing file, so the new contents replace the old
                // ones entirely.
                fs.Write(p_fileContents, 0, p_fileContents.Length);
            }
        }

        public static void SaveToFile(string p_filePath, string p_fileContentAsString)
        {
            using (var fs = File.Open(p_filePath, FileMode.Create))
            {
                // Disposing the writer flushes the text and also closes the underlying stream.
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    writer.Write(p_fileContentAsString);
                }
            }
        }

        public static string FixFilePath(string p_path)
        {
            return "file://" + p_path;//a correct way to ensure a real path from the file system
        }
    }
}
