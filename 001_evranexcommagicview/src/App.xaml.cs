using System.Windows;

namespace evranex
{
    public partial class App : Application
    {
    }
}
