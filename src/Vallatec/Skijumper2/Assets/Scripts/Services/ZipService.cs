/*
 * Wraps SharpZipLib for simple archive work. One Unzip overload copies the first entry's data into
 * memory; the others extract every entry of a file or stream under a folder, skipping any entry
 * whose path resolves outside it. Zip writes a single-entry archive, either from a stream or next
 * to an existing file, and the static helpers compress a memory stream into a one-entry zip held
 * in memory.
 */
using System;
using System.IO;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
  public class ZipService : IZipService
  {
    public MemoryStream Unzip(string file)
    {
      // The copy leaves this stream positioned at its end, so a caller must seek back to 0 before
      // reading.
      MemoryStream memoryStream = new MemoryStream();  
      using (FileStream fsInput = new FileStream(file, FileMode.Open)) {
        ZipInputStream zipInputStream = new ZipInputStream(fsInput);
        ZipEntry ze = zipInputStream.GetNextEntry();
        byte[] data = new byte[4096];
        // ZipInputStream yields only the current entry's data, so only the first entry is copied.
        StreamUtils.Copy(zipInputStream, memoryStream, data);
        return memoryStream;
      }  
    }
    public void Unzip(string file, string outFolder, bool overwrite = false)
    {
      using (FileStream fsInput = new FileStream(file, FileMode.Open)) {
        Unzip(fsInput, outFolder, overwrite); 
      }  
    }
    public void Unzip(Stream inputStream, string outFolder, bool overwrite = false)
    {
      ZipInputStream zipInputStream = new ZipInputStream(inputStream);
      // An empty or null folder means the current directory; resolving it to a full path lets
      // entry paths be compared against it.
      string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(outFolder) ? "." : outFolder);
      // The trailing separator keeps a sibling from matching: base "C:\out" must not accept
      // "C:\outside\a.txt".
      string basePrefix = baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString())
        ? baseFolder
        : baseFolder + Path.DirectorySeparatorChar;
      ZipEntry zipEntry = zipInputStream.GetNextEntry();
      while (zipEntry != null) {
        String entryFileName = zipEntry.Name;  
        byte[] buffer = new byte[4096];   
        string fullZipToPath = Path.Combine(outFolder, entryFileName);  
        // Entries such as "../x.txt" that resolve outside the base folder are skipped, and
        // extraction carries on.
        if (!Path.GetFullPath(fullZipToPath).StartsWith(basePrefix, StringComparison.Ordinal))
        {
          zipEntry = zipInputStream.GetNextEntry();
          continue;
        }
        string directoryName = Path.GetDirectoryName(fullZipToPath);  
        // GetDirectoryName gives an empty string for a bare file name, which would make
        // CreateDirectory throw.
        if (directoryName.Length > 0)    
          Directory.CreateDirectory(directoryName);
        // A directory entry has no data; its folder is made above.
        if (zipEntry.IsDirectory)
        {
          zipEntry = zipInputStream.GetNextEntry();
          continue;
        }
        if (File.Exists(fullZipToPath) && overwrite)
          File.Delete(fullZipToPath);
        // Create truncates a file already there, so no tail of a longer old file is left.
        using (FileStream targetFile = new FileStream(fullZipToPath, FileMode.Create)) {
          StreamUtils.Copy(zipInputStream, targetFile, buffer);
        }

        zipEntry = zipInputStream.GetNextEntry();
      }                  
    }    
    /// <summary>
    /// An existing archive at the target is deleted first, so CreateNew can succeed; compression
    /// uses level 9.
    /// </summary>
    public void Zip(MemoryStream memoryStream, string file, string zipEntryName)
    {
      if (File.Exists(file))
        File.Delete(file);
      using (FileStream fs = new FileStream(file, FileMode.CreateNew))
      {
        MemoryStream zipFs = GetCompressedMemoryStream(memoryStream, zipEntryName, 9);
        zipFs.WriteTo(fs);
      }  
    }
    public void Zip(string file)
    {
      Zip(file, false);
    }
    /// <summary>
    /// For "data/replay.bin" this writes "data/replay.bin.zip" with one entry named "replay.bin". A
    /// missing source file returns silently, and the source is deleted only after the archive is
    /// written.
    /// </summary>
    public void Zip(string file, bool delete)
    {
      if (!File.Exists(file))
        return;
      byte[] bytes = FileHelper.Read(file);
      MemoryStream input = new MemoryStream(bytes);
      Zip(input, file + ".zip", Path.GetFileName(file));
      if(delete)
        File.Delete(file);
    }

    public static MemoryStream GetCompressedMemoryStream(MemoryStream memStreamIn, string zipEntryName, int compressionLevel)
    {
      MemoryStream outputMemStream = new MemoryStream();
      ZipOutputStream zipStream = new ZipOutputStream(outputMemStream);

      zipStream.SetLevel(compressionLevel);
      ZipEntry newEntry = new ZipEntry(zipEntryName);
      newEntry.DateTime = DateTime.Now;

      zipStream.PutNextEntry(newEntry);
      // Rewinding ensures the whole input is compressed, whatever its current position.
      memStreamIn.Seek(0, System.IO.SeekOrigin.Begin);
      StreamUtils.Copy(memStreamIn, zipStream, new byte[4096]);
      zipStream.CloseEntry();

      zipStream.IsStreamOwner = false;    // False stops the Close also Closing the underlying stream.
      zipStream.Close();          // Must finish the ZipOutputStream before using outputMemStream.

      // Rewound so a caller can read the archive from the start.
      outputMemStream.Position = 0;
      return outputMemStream;
    }

    /// <summary>
    /// Compresses the supplied memory stream.
    /// </summary>
    /// <param name="memStreamIn">The  memory stream to compress.</param>
    /// <returns>A compressed byte array</returns>
    public static byte[] GetCompressedByteArray(MemoryStream memStreamIn, string zipEntryName)
    {
      MemoryStream outputMemStream = new MemoryStream();
      ZipOutputStream zipStream = new ZipOutputStream(outputMemStream);

      zipStream.SetLevel(3);
      ZipEntry newEntry = new ZipEntry(zipEntryName);
      newEntry.DateTime = DateTime.Now;

      zipStream.PutNextEntry(newEntry);

      // Unlike GetCompressedMemoryStream, this does not rewind the input; it compresses only from
      // memStreamIn's current position onward.
      StreamUtils.Copy(memStreamIn, zipStream, new byte[4096]);
      zipStream.CloseEntry();

      zipStream.IsStreamOwner = false;    // False stops the Close also Closing the underlying stream.
      zipStream.Close();          // Must finish the ZipOutputStream before using outputMemStream.

      outputMemStream.Position = 0;

      // ToArray is the cleaner and easiest to use correctly with the penalty of duplicating allocated memory.
      byte[] byteArrayOut = outputMemStream.ToArray();

      return byteArrayOut;
    }
  }
}
