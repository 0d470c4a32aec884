// Stand-in for DevExpress.Utils (outside code): the option enums, the text appearance of a label
// and the display format the editors set, plus the DevExpress.Utils.Text namespace the views import.
using System;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum WordWrap { Default, Wrap, NoWrap }

    /// <summary>How a control lays out its text; the owner re-applies it on each change.</summary>
    public class TextOptions
    {
        private VertAlignment vAlignment;
        private WordWrap wordWrap;
        internal Action Changed;

        public VertAlignment VAlignment
        {
            get { return vAlignment; }
            set { vAlignment = value; Changed?.Invoke(); }
        }

        public WordWrap WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; Changed?.Invoke(); }
        }
    }

    public class AppearanceObject
    {
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    /// <summary>A .NET format string an editor shows its value with.</summary>
    public class FormatInfo
    {
        private string formatString = string.Empty;
        internal Action Changed;

        public string FormatString
        {
            get { return formatString; }
            set { formatString = value ?? string.Empty; Changed?.Invoke(); }
        }
    }
}

namespace DevExpress.Utils.Text
{
    /// <summary>Keeps the namespace, which the views import, in the assembly.</summary>
    internal static class NamespaceMarker { }
}
