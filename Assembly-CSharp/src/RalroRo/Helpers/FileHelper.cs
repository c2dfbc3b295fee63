/*
 * Moves whole text files through CryptoHelper.Encrypt on write and CryptoHelper.Decrypt on read,
 * and reads plain files as lists of lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RalroRo.Helpers
{
    public static class FileHelper
    {
        public static void WriteAllTextEncrypted(string path, string text)
        {
            // Missing folders on the path are created first, so a write can target a new
            // subfolder.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, CryptoHelper.Encrypt(text));
        }

        public static string ReadAllTextEncrypted(string path)
        {
            return CryptoHelper.Decrypt(File.ReadAllText(path));
        }

        public static List<string> GetLinesFromFile(string path)
        {
            return File.ReadAllLines(path).ToList();
        }
    }
}
