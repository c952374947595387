using System.Diagnostics;
using System.Windows.Data;
using evranex.com.magic.enums;

namespace evranex.com.utils
{
    /// <summary>
    /// What the server answered for the signed-in user, kept for the session and written to the persistent log-in file.
    /// </summary>
    public static class CommonUtil
    {
        // The data each single sign-on portal handed over (a JSON fragment or its code).
        public static string _strCleverResponseData;
        public static string _strClassLinkResponseData;
        public static string _strGoogleResponseData;
        public static string _strSalesForceSSOResponseData;
        public static string _strCampionResponseData;
        public static string _strTCMCleverResponseData;

        // The server's answers (JSON).
        public static string _strDeviceConfigInfo;
        public static string _strTenantConfigInfo;
        public static string _strUserDetails;
        public static string _strExternalLinkInfo;
        public static string _strProducts;
        public static string _strNotificationsResponse;
        public static string _strAssessmentAssignmentCountResponse;

        // True while the sign-in is to be saved for the next start.
        public static bool _bSavePersistentLogInInfo;

        /// <summary>
        /// Shows Windows' on-screen keyboard, for typing on a touch screen.
        /// </summary>
        public static void DisplayKeyBoard()
        {
            Process.Start("osk.exe");
        }

        /// <summary>
        /// A binding of a control's property to the property strPath of objSource; a Control binding follows the source one way.
        /// </summary>
        public static Binding GetBinding(string strPath, IValueConverter objConverter, object objSource, PropertyType type)
        {
            return new Binding(strPath) { Source = objSource, Converter = objConverter, Mode = BindingMode.OneWay };
        }

        public static string ConcatenateString(params string[] strParts)
        {
            return string.Concat(strParts);
        }
    }
}
