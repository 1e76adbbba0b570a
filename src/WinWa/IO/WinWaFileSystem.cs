/*
 * Wraps System.IO directory and path calls behind three small interfaces. WinWaFileSystem
 * implements all three and returns itself from Directory() and Path(), so one object serves every
 * call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WinWa.IO
{
    /// <summary>Zugriff auf das Dateisystem.</summary>
    public interface IWinWaFileSystem
    {
        IWinWaDirectory Directory();
        IWinWaPath Path();
    }

    public interface IWinWaDirectory
    {
        bool Exists(string pfad);

        /// <summary>Die Namen (ohne Pfad) der Dateien eines Ordners, die zum Muster passen.</summary>
        IEnumerable<string> GetFilenames(string pfad, string muster, bool rekursiv);
    }

    public interface IWinWaPath
    {
        string Combine(string pfad1, string pfad2);
    }

    /// <summary>Das Dateisystem über System.IO.</summary>
    public class WinWaFileSystem : IWinWaFileSystem, IWinWaDirectory, IWinWaPath
    {
        public IWinWaDirectory Directory() => this;

        public IWinWaPath Path() => this;

        public bool Exists(string pfad) => System.IO.Directory.Exists(pfad);

        public IEnumerable<string> GetFilenames(string pfad, string muster, bool rekursiv)
        {
            // Returns bare file names, sorted with the default string comparison and materialised
            // into a list. In a recursive search, files of the same name in different subfolders
            // appear once each, without their folders.
            return System.IO.Directory.GetFiles(pfad, muster, rekursiv ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Select(System.IO.Path.GetFileName)
                .OrderBy(x => x)
                .ToList();
        }

        public string Combine(string pfad1, string pfad2) => System.IO.Path.Combine(pfad1, pfad2);
    }
}
