/*
 * Zips a file or a memory stream under a given entry name, optionally deleting the source; unzips
 * from a path or stream into a folder, or into a MemoryStream.
 */
using System.IO;
using Vallatec.Skijumper2.Assets.Scripts.Entities;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
    public interface IZipService
    {
        void Zip(MemoryStream memoryStream, string file, string zipEntryName);
        void Zip(string file);
        void Zip(string file, bool delete);
        void Unzip(string file, string outFolder, bool overwrite);
        void Unzip(Stream inputStream, string outFolder, bool overwrite);
        MemoryStream Unzip(string file);
    }
}
