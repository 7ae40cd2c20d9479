// Stands in for the platform's temporary files (BraraRia.N_MISPRO.MISPROAS): a folder that
// N_MODEL/Dialog/TempFileDownload.ashx serves from.
using System.IO;

namespace BraraRia.N_MISPRO.MISPROAS
{
    public static class FileService
    {
        internal static string TempFolder
        {
            get
            {
                string folder = Path.Combine(Path.GetTempPath(), "BraraRiaTemp");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string CombineTempPath(string fileName)
        {
            return Path.Combine(TempFolder, fileName);
        }
    }
}
