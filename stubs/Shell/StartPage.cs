// Stand-in for the studio shell's start-page parts (outside code): the list theme, document
// categories, the tracer, bitmap lookup and the shell's strings the recent-files lists show.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
    /// <summary>Colors and fonts of the recent-files list on the start page.</summary>
    public class ListTheme
    {
        public Color TitleColor = Color.FromArgb(21, 66, 139);
        public Color PathColor = Color.Gray;
        public Color LabelColor = Color.DimGray;
        public Color ValueColor = Color.Black;
        public Color FocusColor = Color.FromArgb(79, 129, 189);
        public Color SelectionColor = Color.FromArgb(232, 241, 252);
        public Color SelectionGradientColor = Color.FromArgb(208, 225, 247);
        public Color SeparatorColor = Color.FromArgb(200, 210, 225);

        public Font TitleFont = new Font(SystemFonts.DefaultFont.FontFamily, 11f, FontStyle.Bold);
        public Font PathFont = new Font(SystemFonts.DefaultFont.FontFamily, 8.25f);
        public Font LabelFont = new Font(SystemFonts.DefaultFont.FontFamily, 8.25f);
        public Font ValueFont = new Font(SystemFonts.DefaultFont.FontFamily, 8.25f, FontStyle.Bold);
    }

    /// <summary>A document category (for example a development or production connection).</summary>
    public interface ICategory
    {
        string Name { get; }
    }

    public interface ICategoryImageProvider
    {
        Image GetImage(Guid categoryId);
    }

    public interface ICategoryService
    {
        /// <summary>Throws ArgumentException for an unknown category.</summary>
        ICategory GetCategory(Guid categoryId);
        ICategoryImageProvider GetCategoryImageProviderByCategory(Guid categoryId);
    }

    public static partial class GlossaryRes
    {
        public static string Schema = "Schema";
    }
}

namespace Devart.Shell.Common
{
    /// <summary>Writes diagnostics to the trace listeners.</summary>
    public static class Tracer
    {
        public static void WriteException(Exception exception)
        {
            Trace.WriteLine(exception.ToString(), "Exception");
        }
    }
}

namespace Devart.Shell.Common.Utils
{
    public static partial class MiscUtils
    {
        /// <summary>
        /// The bitmap embedded in the assembly under this name (or ending in "." and this name).
        /// With no such assembly or resource (a program hosted by another process, such as a test
        /// runner, has a foreign entry assembly) the calling assembly's own resources are searched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Bitmap GetBitmap(Assembly assembly, string resourceName)
        {
            Stream stream = Open(assembly, resourceName) ?? Open(Assembly.GetCallingAssembly(), resourceName);
            if (stream == null)
                throw new ArgumentException("No bitmap resource " + resourceName, nameof(resourceName));
            using (stream)
                return new Bitmap(stream);
        }

        private static Stream Open(Assembly assembly, string resourceName)
        {
            string name = assembly?.GetManifestResourceNames().FirstOrDefault(n =>
                n == resourceName || n.EndsWith("." + resourceName, StringComparison.Ordinal));
            return name == null ? null : assembly.GetManifestResourceStream(name);
        }
    }
}

namespace Devart.SytaTor
{
    public static partial class StudioSR
    {
        public static string LastModified = "Last modified:";
        public static string Server = "Server:";
        public static string Database = "Database:";
        public static string StartPageSnapshot = "Snapshot:";
        public static string StartPageRevision = "Revision:";
        public static string LatestRevision = "latest revision";
        public static string LocalCopy = "local copy";
        public static string SpecifiedRevision = "revision {0}";
        public static string RecentFilesControl_NoRecentProjects = "No recent projects";
        public static string RecentFilesControl_NoRecentProjectsDescription = "Projects you open or save are listed here.";
        public static string RecentFilesControl_NoRecentFiles = "No recent files";
        public static string RecentFilesControl_NoRecentFilesDescription = "Files you open or save are listed here.";
    }

    public static partial class SR
    {
        public static string MultipleSchemas = "Multiple schemas";
        public static string InvalidRecentFile = "The file '{0}' does not exist.";
    }
}
