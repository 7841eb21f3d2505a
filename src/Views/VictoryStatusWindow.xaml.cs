using System.Collections.Generic;
using System.Windows;
using ColonizationGame.ViewModels;

namespace ColonizationGame.Views
{
    /// <summary>
    /// The end-of-game dialog: the outcome and the progress lines.
    /// </summary>
    public partial class VictoryStatusWindow : Window
    {
        public VictoryStatusWindow(string title, List<string> lines)
        {
            InitializeComponent();
            DataContext = new VictoryStatusViewModel(title, lines);
        }
    }
}
