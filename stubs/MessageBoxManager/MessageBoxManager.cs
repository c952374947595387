// Stand-in for System.Windows.Forms.MessageBoxManager, which relabels the buttons of Windows' own message box through
// a window hook. The stand-in keeps the texts; it hooks nothing.
namespace System.Windows.Forms
{
    public static class MessageBoxManager
    {
        public static string OK = "OK";
        public static string Cancel = "Cancel";
        public static string Yes = "Yes";
        public static string No = "No";

        public static void Register()
        {
        }

        public static void Unregister()
        {
        }
    }
}
