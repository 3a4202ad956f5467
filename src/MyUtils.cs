/*
 * Helpers for turning downloaded names and bytes into paths and values: invalid file-name
 * characters become underscores, clashing names get a bracketed counter, and raw bytes become
 * strings or 32-bit unsigned integers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;            // Regex-Expression

// allg. Hilfsprozeduren
namespace MelreLix
{
  class MyUtils
  {
    HashSet<char> mhsSpecialChars = new HashSet<char>(new char[] { '"',  '*', '/',  ':', '<', '>',  '?', '|', (char)(127) });
    /// <summary>
    /// Character class built from the platform's invalid file-name characters and used by
    /// ReplaceSpecialChars.
    /// </summary>
    public static string msInvalidFilenameCharsRegEx = "[" + new string(Path.GetInvalidFileNameChars()) + "]";

    public string ReplaceSpecialChars(string filename)
    {
      return Regex.Replace(filename, msInvalidFilenameCharsRegEx, "_");
    }
    // Datei-Existenz pruefen, ob schon vorhanden im Quellverzeichnis => Versions-Tag an den Dateinamen haengen
    public string GetUniqueFilenameInPath(string targetPath, string currentPath)
    {
      // Only the file-name part is sanitized; e.g. if report.ddd exists, report[1].ddd, then
      // report[2].ddd and so on are tried until one is free.
      String file = Path.Combine(targetPath, ReplaceSpecialChars(Path.GetFileName(currentPath)));
      String baseFile = Path.GetFileNameWithoutExtension(file);
      String extension = Path.GetExtension(file);
      int visit = 1;
      while (File.Exists(file))
      {
        file = Path.Combine(targetPath, String.Format("{0}[{1}]{2}", baseFile, visit++, extension));
      }
      return file;
    }

    // Byte-Array to String, wird von den Downloads für die Fehlertexte benutzt
    public string ByteArrayToString(byte[] source, int start, int length)
    {
      // Each byte becomes the char with the same code, stopping at the first zero byte or the end
      // of the array; e.g. {0x45, 0x72, 0x00, 0x41} from start 0 with length 4 gives two
      // characters.
      StringBuilder dFehlerText = new StringBuilder();
      if (length > 0)
      {
        for (int i = start; i < Math.Min(length + start, source.Length); i++)
        {
          if (source[i] == 0) break;
          dFehlerText.Append(((char)source[i]).ToString());
        }
        return dFehlerText.ToString();
      }
      return string.Empty;
    }

    // Byte-Array to uint in Endian - RetVal in result
    public void ConvertByteArray2UInt(byte[] input, int start, bool isBigEndianEncoded, out UInt32 result)
    {
      // Fewer than four bytes from start yields 0 instead of an exception.
      if (input.Length < start + 4) { result = 0; return; }

      byte[] convBytes = new byte[4];
      Array.Copy(input, start, convBytes, 0, 4);

      // BitConverter uses the machine's byte order, little-endian on common Windows hardware, so
      // big-endian input is reversed first: {0,0,1,2} becomes {2,1,0,0} and converts to 258.
      if (isBigEndianEncoded) Array.Reverse(convBytes);

      result = BitConverter.ToUInt32(convBytes, 0);
    }

  }
}
