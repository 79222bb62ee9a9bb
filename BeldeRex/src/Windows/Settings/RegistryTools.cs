using Microsoft.Win32;

namespace BeldeRex.Windows.Settings {
    /// <summary>
    /// Reads the file type registrations in the registry (HKEY_CLASSES_ROOT).
    /// </summary>
    public class RegistryTools
    {
        /// <summary>
        /// Gets the file type (ProgID) registered for a file extension, e.g. "txtfile" for ".txt".
        /// </summary>
        /// <param name="extension">The extension with its leading dot.</param>
        /// <returns>The file type, or null when the extension is not registered.</returns>
        public string GetFileHandle(string extension)
        {
            if (string.IsNullOrWhiteSpace(extension))
                return null;
            using var key = Registry.ClassesRoot.OpenSubKey(extension);
            return key?.GetValue(null) as string;
        }

        /// <summary>
        /// Gets the default icon of a file type, as "file,index" (e.g. "shell32.dll,4").
        /// </summary>
        /// <param name="handle">The file type from <see cref="GetFileHandle(string)"/>.</param>
        /// <returns>The icon location, or null when the file type has none.</returns>
        public string GetIconAndPath(string handle)
        {
            if (string.IsNullOrWhiteSpace(handle))
                return null;
            using var key = Registry.ClassesRoot.OpenSubKey(handle + @"\DefaultIcon");
            return key?.GetValue(null) as string;
        }
    }
}
