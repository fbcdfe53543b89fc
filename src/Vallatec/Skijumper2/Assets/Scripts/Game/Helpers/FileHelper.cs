/*
 * Reads a whole file into memory and turns a byte count into a short size label, dividing by 1024
 * until the value fits a unit.
 */
using System.Globalization;
using System.IO;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Helpers
{
    public static class FileHelper
    {
        public static byte[] Read(string path)
        {
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// A size for display, e.g. "12.3 KB".
        /// </summary>
        public static string BytesToString(long byteCount)
        {
            string[] units = { "B", "KB", "MB", "GB" };
            double size = byteCount;
            int unit = 0;
            // Divides while the value is at least 1024 and a larger unit remains, so 1536 gives
            // 1.5 KB, 1023 stays 1023 B, and sizes past GB stay in GB.
            while (size >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            // Plain bytes print with no decimals and larger units with one; the invariant culture
            // always makes the separator a dot.
            return (unit == 0 ? size.ToString("0", CultureInfo.InvariantCulture) : size.ToString("0.0", CultureInfo.InvariantCulture)) + " " + units[unit];
        }
    }
}
