using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ColonizationGame.Models.Core;
using ColonizationGame.ViewModels.Panels.MapPanel;

namespace ColonizationGame.Views.Panels.MapPanel
{
    /// <summary>
    /// The map grid. When shown, and whenever the view model's ScrollTarget changes, it brings
    /// that tile into view.
    /// </summary>
    public partial class MapPanelView : UserControl
    {
        private MapPanelViewModel _viewModel;

        public MapPanelView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _viewModel = DataContext as MapPanelViewModel;
            if (_viewModel == null) return;
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;
            ScrollToTarget();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_viewModel != null)
                _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            _viewModel = null;
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapPanelViewModel.ScrollTarget))
                ScrollToTarget();
        }

        /// <summary>
        /// Waits for the layout, so the tile's container has its place before it is shown.
        /// </summary>
        private void ScrollToTarget()
        {
            if (_viewModel?.ScrollTarget is not (int x, int y)) return;

            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
            {
                var container = TileGrid.ItemContainerGenerator.ContainerFromIndex(y * GameState.MapWidth + x) as FrameworkElement;
                container?.BringIntoView();
            }));
        }
    }
}
