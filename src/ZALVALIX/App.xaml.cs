using System.Windows;

namespace ZALVALIX
{
    /// <summary>The program's start: opens MainWindow (App.xaml's StartupUri).</summary>
    public partial class ZalvalixApplication : Application
    {
    }
}
