using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using evranex.com.magic.config;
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

        // True when the app signed in at start with the sign-in saved last time.
        public static bool _bPersistentLogIn;

        /// <summary>
        /// Shows Windows' on-screen keyboard, for typing on a touch screen.
        /// </summary>
        public static void DisplayKeyBoard()
        {
            Process.Start("osk.exe");
        }

        /// <summary>
        /// A binding of a control's property to the property strPath of objSource, in the mode that type asks for.
        /// </summary>
        public static Binding GetBinding(string strPath, IValueConverter objConverter, object objSource, PropertyType type)
        {
            return new Binding(strPath) { Source = objSource, Converter = objConverter, Mode = GetBindingMode(type) };
        }

        public static Binding GetBinding(string strPath, IValueConverter objConverter, object objSource)
        {
            return GetBinding(strPath, objConverter, objSource, PropertyType.OneWay);
        }

        public static Binding GetBinding(string strPath, object objSource, PropertyType type)
        {
            return GetBinding(strPath, null, objSource, type);
        }

        private static BindingMode GetBindingMode(PropertyType type)
        {
            switch (type)
            {
                case PropertyType.TwoWay:
                case PropertyType.UIValueTwoWay:
                    return BindingMode.TwoWay;
                case PropertyType.OneTime:
                    return BindingMode.OneTime;
                case PropertyType.BindsTwoWayByDefault:
                    return BindingMode.Default;
                default:
                    return BindingMode.OneWay;
            }
        }

        /// <summary>
        /// Shows a message with the buttons asked for; objYes runs when the user answers OK or Yes, objNo when No.
        /// </summary>
        public static void ShowMessage(string strMessage, MessageBoxButton objButtons = MessageBoxButton.OK, Action objYes = null, Action objNo = null)
        {
            MessageBoxResult objResult = MessageBox.Show(strMessage, Config.ApplicationName, objButtons);
            if ((objResult == MessageBoxResult.OK || objResult == MessageBoxResult.Yes) && objYes != null)
                objYes();
            else if (objResult == MessageBoxResult.No && objNo != null)
                objNo();
        }

        /// <summary>
        /// The brush of a colour written as text, such as "#FFDDDDDD" or "White".
        /// </summary>
        public static Brush ConvertColorToBrush(string strColor)
        {
            return (Brush)new BrushConverter().ConvertFromString(strColor);
        }

        public static bool IsValidEmail(string strEmail)
        {
            return strEmail != null && Regex.IsMatch(strEmail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static string ConcatenateString(params string[] strParts)
        {
            return string.Concat(strParts);
        }

        /// <summary>
        /// True in a designer, where the embedded browsers are not built.
        /// </summary>
        public static bool DesignMode = DesignerProperties.GetIsInDesignMode(new DependencyObject());

        public static string Base64Encode(string strText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(strText));
        }

        /// <summary>
        /// A file built into the app (its relative path), such as its icon.
        /// </summary>
        public static Stream GetImageStreamFromAppResources(string strPath)
        {
            return Application.GetResourceStream(new Uri("pack://application:,,,/" + strPath)).Stream;
        }

        /// <summary>
        /// A binding of a control's property to several properties of objSource (each path with its converter), joined by objConverter.
        /// </summary>
        public static MultiBinding GetMultiBinding(List<KeyValuePair<string, IValueConverter>> lstPaths, IMultiValueConverter objConverter, object objSource, PropertyType type)
        {
            MultiBinding objBinding = new MultiBinding { Converter = objConverter, Mode = GetBindingMode(type) };
            foreach (KeyValuePair<string, IValueConverter> objPath in lstPaths)
                objBinding.Bindings.Add(GetBinding(objPath.Key, objPath.Value, objSource, type));
            return objBinding;
        }

        /// <summary>
        /// The image at strUri, such as "/GarlaVik;component/resources/images/x.png" for one of the app's own.
        /// </summary>
        public static ImageSource GetImage(string strUri)
        {
            return new BitmapImage(new Uri(strUri, UriKind.RelativeOrAbsolute));
        }
    }
}
