using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using MvvmFoundation.Wpf;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The language popup: the languages the app can be shown in, and the one applied, kept in the
    /// LanguageApplied table of the local database.
    /// </summary>
    public class MultiLanguageViewModel : ObservableObject
    {
        public static MultiLanguageViewModel Instance { get; } = new MultiLanguageViewModel();

        private bool _bVisibility;
        public bool Visibility { get { return _bVisibility; } set { _bVisibility = value; RaisePropertyChanged("Visibility"); } }

        public List<MultiLanguageItemViewModel> MultiLanguageItems { get; } = new List<MultiLanguageItemViewModel>
        {
            new MultiLanguageItemViewModel("English", "EnglishUS", "en-US"),
            new MultiLanguageItemViewModel("Spanish", "Spanish", "es-ES")
        };

        /// <summary>
        /// The language applied, as the LanguageApplied table holds it (such as "EnglishUS").
        /// </summary>
        public string GetLanguage()
        {
            return LocalDatabase.Query("select Language from LanguageApplied").Select(objRow => (string)objRow["Language"]).FirstOrDefault();
        }

        /// <summary>
        /// The culture code (such as "en-US") of a language named as the LanguageApplied table names it.
        /// </summary>
        public string GetLanguageCode(string strLanguage)
        {
            MultiLanguageItemViewModel objItem = MultiLanguageItems.Find(objLanguage => objLanguage.Language == strLanguage);
            return objItem == null ? null : objItem.Code;
        }

        /// <summary>
        /// Keeps the chosen language in the LanguageApplied table, and shows the app's texts in it.
        /// </summary>
        public void ApplyLanguage(MultiLanguageItemViewModel objItem)
        {
            LocalDatabase.Execute("update LanguageApplied set Name = @Name, Language = @Language", "@Name", objItem.Code, "@Language", objItem.Language);
            CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(objItem.Code);
        }
    }
}
