using System.Windows;

namespace ColonizationGame.Views
{
    /// <summary>
    /// The program's start: opens the main window.
    /// </summary>
    public partial class App : Application
    {
    }
}
