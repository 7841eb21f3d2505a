using System.Windows;

namespace ColonizationGame.Views.Panels.MapPanel
{
    /// <summary>
    /// Lists what exploring a tile found; its DataContext is a TreasureResultsViewModel.
    /// </summary>
    public partial class TreasureResultsWindow : Window
    {
        public TreasureResultsWindow()
        {
            InitializeComponent();
        }
    }
}
