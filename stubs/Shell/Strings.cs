// Stand-in strings of the shared studio engine (outside code): plain text for what each name says.
namespace Devart.SytaTor
{
    public static partial class SR
    {
        public static string RestrictedFunctionalityMessage = "This feature is available in {0} only.";
    }
}
