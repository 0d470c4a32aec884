// Stand-in for the shell's registry helpers (outside code): there is no Windows registry under mono
// here, so the folders the registry would name are kept under the shell's settings folder.
using System.IO;

namespace Devart.Shell.Common.Utils
{
    public static class RegUtils
    {
        /// <summary>
        /// The folder of the value name (e.g. "DataGenerators", the custom generators), below the
        /// sub key; with create, the folder is made when missing.
        /// </summary>
        public static string GetDirectoryFromRegistry(string subKey, string valueName, bool create)
        {
            string path = Path.Combine(ServiceManager.SettingsFolder, subKey ?? string.Empty, valueName);
            if (create)
                Directory.CreateDirectory(path);
            return path;
        }
    }
}
