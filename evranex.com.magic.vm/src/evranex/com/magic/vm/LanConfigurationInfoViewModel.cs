using System.IO;
using System.Xml.Linq;
using MvvmFoundation.Wpf;
using evranex.com.magic.config;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The panel that shows the network configuration: where the content is on the local network and the
    /// credentials for it, kept in the file Config names.
    /// </summary>
    public class LanConfigurationInfoViewModel : ObservableObject
    {
        public static LanConfigurationInfoViewModel Instance { get; } = new LanConfigurationInfoViewModel();

        private LanConfigurationInfoViewModel()
        {
            if (File.Exists(Config.LanConfigurationFile))
            {
                XElement objConfiguration = XElement.Load(Config.LanConfigurationFile);
                LocalContentPath = (string)objConfiguration.Element("LocalContentPath");
                UserName = (string)objConfiguration.Element("UserName");
                Password = (string)objConfiguration.Element("Password");
            }
        }

        private bool _bVisibility;
        public bool Visibility { get { return _bVisibility; } set { _bVisibility = value; RaisePropertyChanged("Visibility"); } }

        private string _strLocalContentPath;
        public string LocalContentPath { get { return _strLocalContentPath; } set { _strLocalContentPath = value; RaisePropertyChanged("LocalContentPath"); } }

        private string _strUserName;
        public string UserName { get { return _strUserName; } set { _strUserName = value; RaisePropertyChanged("UserName"); } }

        private string _strPassword;
        public string Password { get { return _strPassword; } set { _strPassword = value; RaisePropertyChanged("Password"); } }

        /// <summary>
        /// Writes the given configuration to the file Config names, replacing the one there.
        /// </summary>
        public void CreateUpdatedUserLanConfigurationFile(LanConfigurationInfoViewModel objConfiguration)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Config.LanConfigurationFile));
            new XElement("LanConfiguration",
                new XElement("LocalContentPath", objConfiguration.LocalContentPath ?? string.Empty),
                new XElement("UserName", objConfiguration.UserName ?? string.Empty),
                new XElement("Password", objConfiguration.Password ?? string.Empty)).Save(Config.LanConfigurationFile);
        }
    }
}
