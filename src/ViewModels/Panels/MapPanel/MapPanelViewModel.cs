using System.Collections.ObjectModel;
using ColonizationGame.Models.Core;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.Common;
using ColonizationGame.ViewModels.Panels.DwellingPanel;

namespace ColonizationGame.ViewModels.Panels.MapPanel
{
    /// <summary>
    /// The map: one TileViewModel per cell, row by row, so a grid of MapWidth columns shows it.
    /// </summary>
    public sealed class MapPanelViewModel : ViewModelBase, IPanelViewModel
    {
        private readonly GameViewModel _game;

        public string Title => "Map";

        public ObservableCollection<TileViewModel> Tiles { get; }

        public RelayCommand<TileViewModel> SelectTileCommand { get; }

        private (int, int)? _scrollTarget;

        /// <summary>
        /// The tile the map view brings into view.
        /// </summary>
        public (int, int)? ScrollTarget
        {
            get => _scrollTarget;
            set
            {
                _scrollTarget = value;
                OnPropertyChanged(nameof(ScrollTarget));
            }
        }

        public MapPanelViewModel(GameViewModel game)
        {
            _game = game;
            Tiles = new ObservableCollection<TileViewModel>();
            for (int y = 0; y < GameState.MapHeight; y++)
                for (int x = 0; x < GameState.MapWidth; x++)
                    Tiles.Add(new TileViewModel(game.State.Map[x, y], game.State, this));

            SelectTileCommand = new RelayCommand<TileViewModel>(OnSelectTile);
        }

        public void Refresh()
        {
            foreach (var tile in Tiles)
                tile.Refresh();
        }

        /// <summary>
        /// Refreshes the tile at (x, y) and those of its eight neighbours that lie on the map.
        /// </summary>
        public void RefreshTileAndNeighbors(int x, int y)
        {
            for (int ty = y - 1; ty <= y + 1; ty++)
                for (int tx = x - 1; tx <= x + 1; tx++)
                    if (tx >= 0 && tx < GameState.MapWidth && ty >= 0 && ty < GameState.MapHeight)
                        Tiles[ty * GameState.MapWidth + tx].Refresh();
        }

        /// <summary>
        /// Selects the tile, and explores it when it is unexplored; what was found there is shown
        /// in the treasure window.
        /// </summary>
        private void OnSelectTile(TileViewModel tile)
        {
            _game.SelectTileCommand.Execute((tile.X, tile.Y));
            if (!tile.IsUnknown) return;

            var found = _game.Engine.ExploreTile(_game.State, tile.X, tile.Y);
            RefreshTileAndNeighbors(tile.X, tile.Y);
            _game.RefreshHud();
            if (found.Count > 0)
                _game.UI.ShowTreasureResults(found);
        }
    }
}
