using System;
using System.Drawing;
using System.IO;

namespace Model
{
    /// <summary>
    /// An entry of the recent-files list box: a file with its icon and last-modified date, or a
    /// placeholder that shows a caption and a description.
    /// </summary>
    internal sealed class RecentFileItem : IDisposable
    {
        private readonly Image icon;
        private readonly DateTime? lastModified;

        /// <summary>A placeholder entry (such as "no recent files").</summary>
        public RecentFileItem(string name, string description)
        {
            Name = name;
            Path = description;
        }

        /// <summary>An entry for an existing file, shown with the icon of its file type.</summary>
        public RecentFileItem(string filePath)
        {
            Name = System.IO.Path.GetFileName(filePath);
            Path = filePath;
            lastModified = File.GetLastWriteTime(filePath);
            using (Icon fileIcon = Icon.ExtractAssociatedIcon(filePath))
                icon = fileIcon.ToBitmap();
        }

        public string Name { get; }

        /// <summary>The full path of the file; the description of a placeholder.</summary>
        public string Path { get; }

        /// <summary>The icon; null for a placeholder.</summary>
        public Image GetIcon()
        {
            return icon;
        }

        /// <summary>The last-modified text; empty for a placeholder.</summary>
        public string GetLastModifiedText()
        {
            return lastModified.HasValue ? lastModified.Value.ToString() : string.Empty;
        }

        /// <summary>True for a placeholder, which is neither clickable nor selectable.</summary>
        public bool IsPlaceholder()
        {
            return !lastModified.HasValue;
        }

        /// <summary>The text shown under the name, measured for the item height.</summary>
        public string GetPathText()
        {
            return Path;
        }

        /// <summary>The last-modified date; null for a placeholder.</summary>
        public object GetLastModified()
        {
            return lastModified;
        }

        public void Dispose()
        {
            if (icon != null)
                icon.Dispose();
        }
    }
}

namespace Loading
{
    /// <summary>Makes the list entry for a recent file; null leaves the file out.</summary>
    internal delegate Model.RecentFileItem RecentFileLookup(string filePath);
}
