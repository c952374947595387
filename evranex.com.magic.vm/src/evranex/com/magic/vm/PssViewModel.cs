using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MvvmFoundation.Wpf;
using evranex.com.magic.config;
using evranex.com.magic.vm.Properties;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The PSS and PSSX popups, where the user sets up the user name and password of a product's content
    /// provider. The credentials are kept per product in the file Config names.
    /// </summary>
    public class PssViewModel : ObservableObject
    {
        public static PssViewModel Instance { get; } = new PssViewModel();

        // Ask the popups to fill their fields from this view model, and to put the focus on a field still empty.
        public event EventHandler DisplayPssPopUpView, MoveFocusToPssUserName, MoveFocusToPssPassword;
        public event EventHandler DisplayPssxPopUpView, MoveFocusToPssxUserName, MoveFocusToPssxPassword;

        private bool _bPssPopupVisibility;
        public bool PssPopupVisibility { get { return _bPssPopupVisibility; } set { _bPssPopupVisibility = value; RaisePropertyChanged("PssPopupVisibility"); } }

        private bool _bPssxPopupVisibility;
        public bool PssxPopupVisibility { get { return _bPssxPopupVisibility; } set { _bPssxPopupVisibility = value; RaisePropertyChanged("PssxPopupVisibility"); } }

        /// <summary>
        /// The product whose provider credentials are shown.
        /// </summary>
        public string ID { get; private set; }
        public string ProviderUserName { get; private set; }
        public string ProviderPassword { get; private set; }

        // The popups' texts.
        public string HeaderText { get { return Resources.PSS_HEADER_TEXT; } }
        public string BodyText1 { get { return Resources.PSS_BODY_TEXT1; } }
        public string BodyText2 { get { return Resources.PSS_BODY_TEXT2; } }
        public string BodyBulletElement1 { get { return BodyBulletElement1P1 + BodyBulletElement1Link + BodyBulletElement1P2; } }
        public string BodyBulletElement1P1 { get { return Resources.PSS_BODY_BULLET1_P1; } }
        // The provider's accounts are made on the content server's site.
        public string BodyBulletElement1Link { get { return new Uri(Config.ServerURL).Host; } }
        public string BodyBulletElement1P2 { get { return Resources.PSS_BODY_BULLET1_P2; } }
        public string BodyBulletElement2 { get { return Resources.PSS_BODY_BULLET2; } }

        /// <summary>
        /// Opens the popup of the product's launch tool type ("pss" or "pssx") with the credentials kept for it.
        /// </summary>
        public void DisplayPopup(string strID, string strLaunchToolType)
        {
            ID = strID;
            XElement objProduct = FindProduct(LoadPssInfo());
            // With none kept, the provider account is the one the user signed in with (the PSS popup shows it read-only).
            ProviderUserName = objProduct == null ? LoginVM.Instance.UserName : (string)objProduct.Attribute("UserName");
            ProviderPassword = objProduct == null ? string.Empty : (string)objProduct.Attribute("Password");
            bool bPssx = strLaunchToolType.ToLower().Equals("pssx");
            PssPopupVisibility = !bPssx;
            PssxPopupVisibility = bPssx;
            Raise(bPssx ? DisplayPssxPopUpView : DisplayPssPopUpView);
        }

        public void UpdateUserName(string strUserName)
        {
            ProviderUserName = strUserName;
        }

        public void UpdatePassword(string strPassword)
        {
            ProviderPassword = strPassword;
        }

        /// <summary>
        /// Keeps the credentials for the product and closes the popup; an empty field gets the focus instead.
        /// </summary>
        public void OnSave()
        {
            if (string.IsNullOrEmpty(ProviderUserName))
            {
                Raise(PssxPopupVisibility ? MoveFocusToPssxUserName : MoveFocusToPssUserName);
                return;
            }
            if (string.IsNullOrEmpty(ProviderPassword))
            {
                Raise(PssxPopupVisibility ? MoveFocusToPssxPassword : MoveFocusToPssPassword);
                return;
            }
            XElement objPssInfo = LoadPssInfo();
            XElement objProduct = FindProduct(objPssInfo);
            if (objProduct == null)
                objPssInfo.Add(objProduct = new XElement("Product", new XAttribute("ID", ID)));
            objProduct.SetAttributeValue("UserName", ProviderUserName);
            objProduct.SetAttributeValue("Password", ProviderPassword);
            Directory.CreateDirectory(Path.GetDirectoryName(Config.PssInfo));
            objPssInfo.Save(Config.PssInfo);
            OnClosePopup();
        }

        public void OnClosePopup()
        {
            PssPopupVisibility = false;
            PssxPopupVisibility = false;
        }

        private static XElement LoadPssInfo()
        {
            return File.Exists(Config.PssInfo) ? XElement.Load(Config.PssInfo) : new XElement("PssInfo");
        }

        private XElement FindProduct(XElement objPssInfo)
        {
            return objPssInfo.Elements("Product").FirstOrDefault(p => (string)p.Attribute("ID") == ID);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
