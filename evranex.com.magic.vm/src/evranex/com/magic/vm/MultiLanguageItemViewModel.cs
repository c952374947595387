using System.Windows.Input;
using MvvmFoundation.Wpf;
using evranex.com.magic.commands;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// One language the app can be shown in.
    /// </summary>
    public class MultiLanguageItemViewModel : ObservableObject
    {
        /// <param name="strName">The name the list shows.</param>
        /// <param name="strLanguage">The name kept in the LanguageApplied table; its flag is resources/images/&lt;Language&gt;.png.</param>
        /// <param name="strCode">The culture the language's texts are in, such as "en-US".</param>
        public MultiLanguageItemViewModel(string strName, string strLanguage, string strCode)
        {
            Name = strName;
            Language = strLanguage;
            Code = strCode;
            ItemSelect = new DelegateCommand(() => MultiLanguageViewModel.Instance.ApplyLanguage(this), () => true);
        }

        public string Name { get; private set; }
        public string Language { get; private set; }
        public string Code { get; private set; }

        /// <summary>
        /// Applies this language and keeps it.
        /// </summary>
        public ICommand ItemSelect { get; private set; }
    }
}
