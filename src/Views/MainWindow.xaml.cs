using System.Windows;

namespace ColonizationGame.Views
{
    /// <summary>
    /// The main window; its view model is set in XAML.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
