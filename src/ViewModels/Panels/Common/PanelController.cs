/*
 * Chooses what the main panel area shows. CurrentPanel holds the active panel view model, and each
 * Show method replaces it with either the game's map panel or a newly built dwelling, immigration,
 * trade or transfer panel. Every replacement raises change notification, so the bound view swaps
 * its content. Treasure results are the exception: they open in a modal window and leave
 * CurrentPanel as it was.
 */
using System.Collections.Generic;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.DwellingPanel;
using ColonizationGame.ViewModels.Panels.EuropePanel;
using ColonizationGame.ViewModels.Panels.MapPanel;
using ColonizationGame.ViewModels.Panels.TransferPanel;
using ColonizationGame.Views.Panels.MapPanel;


namespace ColonizationGame.ViewModels.Panels.Common
{
    public sealed class PanelController : ViewModelBase
    {
        private IPanelViewModel _currentPanel;
        public IPanelViewModel CurrentPanel
        {
            get => _currentPanel;
            // Notifies on every assignment, even when the same instance is assigned again.
            private set
            {
                _currentPanel = value;
                OnPropertyChanged(nameof(CurrentPanel));
            }
        }

        public void ShowMap(GameViewModel game)
        {
            CurrentPanel = game.Map;
        }

        public void ShowDwelling(Dwelling model, GameState state, GameEngineService engine, System.Action refreshHud, MapPanelViewModel map)
        {
            // Unlike the other panels, the dwelling panel receives this controller and the map
            // panel, and does not receive the HUD refresh callback.
            CurrentPanel = new DwellingDetailPanelViewModel(model, state, engine, this, map);
            OnPropertyChanged(nameof(CurrentPanel));
        }

        public void ShowTreasureResults(IEnumerable<ColonizationGame.Models.Map.TileTreasure> treasures)
        {
            var vm = new TreasureResultsViewModel(treasures);
            var win = new TreasureResultsWindow { DataContext = vm };
            // ShowDialog blocks the caller until the treasure window is closed.
            win.ShowDialog();
        }

        public void ShowImmigration(GameState state, GameEngineService engine, System.Action refreshHud)
        {
            // The immigration panel works on the Europe part of the game state.
            CurrentPanel = new ImmigrationPanelViewModel(state.Europe, engine, state, refreshHud);
        }

        public void ShowTrade(GameState state, GameEngineService engine, System.Action refreshHud)
        {
            CurrentPanel = new TradePanelViewModel(state, engine, refreshHud);
        }

        public void ShowTransfer(GameState state, GameEngineService engine, System.Action refreshHud)
        {
            CurrentPanel = new TransferPanelViewModel(state, engine, refreshHud);
        }
    }
}
