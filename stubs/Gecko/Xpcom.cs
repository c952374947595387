// Stand-in for Geckofx's XPCOM access (Xpcom, GeckoPreferences, IOService, LauncherDialog) and the XPCOM interfaces the
// app calls. There is no engine: Initialize does nothing, preferences are kept in memory, and every component
// asked for is one plain object that takes the calls (it keeps no cookies and saves no downloads).
using System;
using System.Collections.Generic;

namespace Gecko
{
    public static class Xpcom
    {
        public static void Initialize(string strXulRunnerPath)
        {
        }

        public static T CreateInstance<T>(string strContractID)
        {
            return (T)(object)new XpcomComponent();
        }

        public static T GetService<T>(string strContractID)
        {
            return CreateInstance<T>(strContractID);
        }

        public static T QueryInterface<T>(object obj)
        {
            return (T)obj;
        }
    }

    public class GeckoPreferences
    {
        private readonly Dictionary<string, object> _dicValues = new Dictionary<string, object>();

        public static GeckoPreferences User { get; } = new GeckoPreferences();
        public static GeckoPreferences Default { get; } = new GeckoPreferences();

        public object this[string strName]
        {
            get { object objValue; return _dicValues.TryGetValue(strName, out objValue) ? objValue : null; }
            set { _dicValues[strName] = value; }
        }
    }

    public static class IOService
    {
        public static nsIURI CreateNsIUri(string strUri)
        {
            return new XpcomComponent();
        }
    }

    public static class LauncherDialog
    {
        /// <summary>
        /// Raised by the engine when a page hands over a file to download; the stand-in loads no pages, so never.
        /// </summary>
        public static event EventHandler<LauncherDialogEvent> Download;
    }

    public class nsAString
    {
        public nsAString(string strValue)
        {
            Value = strValue;
        }

        public string Value { get; private set; }
    }

    public interface nsISupports { }
    public interface nsIURI : nsISupports { }
    public interface nsIFile : nsISupports { }
    public interface nsICancelable : nsISupports { }
    public interface nsIWebProgressListener : nsISupports { }
    public interface nsIDownload : nsIWebProgressListener { }

    public interface nsICookieManager : nsISupports
    {
        void RemoveAll();
    }

    public interface nsIDownloadManager : nsISupports
    {
        nsIDownload AddDownload(short aDownloadType, nsIURI aSource, nsIURI aTarget, nsAString aDisplayName, string aMIMEInfo, long aStartTime, nsIFile aTempFile, nsICancelable aCancelable, bool aIsPrivate);
    }

    public interface nsIWebBrowserPersist : nsICancelable
    {
        void SetPersistFlagsAttribute(uint aPersistFlags);
        void SetProgressListenerAttribute(nsIWebProgressListener aProgressListener);
        void SaveURI(nsIURI aURI, nsISupports aCacheKey, nsIURI aReferrer, nsISupports aPostData, string aExtraHeaders, nsISupports aFile, nsISupports aPrivacyContext);
    }

    internal class XpcomComponent : nsIURI, nsICookieManager, nsIDownloadManager, nsIWebBrowserPersist, nsIDownload
    {
        public void RemoveAll() { }

        public nsIDownload AddDownload(short aDownloadType, nsIURI aSource, nsIURI aTarget, nsAString aDisplayName, string aMIMEInfo, long aStartTime, nsIFile aTempFile, nsICancelable aCancelable, bool aIsPrivate)
        {
            return new XpcomComponent();
        }

        public void SetPersistFlagsAttribute(uint aPersistFlags) { }
        public void SetProgressListenerAttribute(nsIWebProgressListener aProgressListener) { }
        public void SaveURI(nsIURI aURI, nsISupports aCacheKey, nsIURI aReferrer, nsISupports aPostData, string aExtraHeaders, nsISupports aFile, nsISupports aPrivacyContext) { }
    }
}
