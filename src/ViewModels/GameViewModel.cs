/*
 * Acts as the root view model for one running game. It holds the shared GameState and
 * GameEngineService and builds the map, dwelling list, immigration, trade and transfer view models
 * from them in its constructor. Each sub-panel receives RefreshHud so it can push gold, wagon,
 * ship, turn and year changes to bindings after it changes the state. Panel switching goes through
 * PanelController, with the map shown first. Ending a turn runs the engine, then rebuilds the
 * dwelling wrappers, refreshes the sub-panels and any open dwelling detail panel, and raises the
 * HUD notifications.
 */
using System;
using System.Collections.ObjectModel;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Europe;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.Common;
using ColonizationGame.ViewModels.Panels.DwellingPanel;
using ColonizationGame.ViewModels.Panels.EuropePanel;
using ColonizationGame.ViewModels.Panels.MapPanel;
using ColonizationGame.ViewModels.Panels.TransferPanel;

namespace ColonizationGame.ViewModels
{
    public sealed class GameViewModel : ViewModelBase
    {
        // -------------------------------------------------
        // Core state & services
        // -------------------------------------------------
        private readonly GameState _state;
        public GameState State => _state;

        private readonly GameEngineService _engine;
        public GameEngineService Engine => _engine;

        // Hook for the engine/dwellings to ask the game VM
        // to refresh its HUD numbers (gold, last production, etc.).
        public Action HudRefresher => RefreshHud;

        /// <summary>
        /// These read the state live, but bindings only see new values when RaiseHudUpdates raises
        /// them by name.
        /// </summary>
        public int TurnNumber => _state.TurnNumber;
        public int Year       => _state.Year;

        // -------------------------------------------------
        // Panel UI root
        // -------------------------------------------------
        public PanelController UI { get; }

        // -------------------------------------------------
        // Map / Dwelling / Immigration VMs
        // -------------------------------------------------
        public MapPanelViewModel Map { get; }

        /// <summary>
        /// Filled with one DwellingViewModel per model dwelling in the constructor, then cleared
        /// and refilled with new wrappers after every turn.
        /// </summary>
        public ObservableCollection<DwellingViewModel> Dwellings { get; }

        public ImmigrationPanelViewModel Immigration { get; }

        public TradePanelViewModel Trade { get; }

        public TransferPanelViewModel Transfer { get; }

        private DwellingViewModel _selectedDwelling;
        public DwellingViewModel SelectedDwelling
        {
            get => _selectedDwelling;
            set
            {
                // Skips the notification when the same dwelling is assigned again.
                if (_selectedDwelling == value) return;
                _selectedDwelling = value;
                OnPropertyChanged(nameof(SelectedDwelling));
            }
        }

        // Minimal tile selection:
        // X/Y or null for "no selection"
        private (int x, int y)? _selectedTile;
        public (int x, int y)? SelectedTile
        {
            get => _selectedTile;
            set
            {
                // Nullable tuple equality holds when both are null or both have the same x and y,
                // so reselecting the same tile raises nothing.
                if (_selectedTile == value) return;
                _selectedTile = value;
                OnPropertyChanged(nameof(SelectedTile));
            }
        }

        // Immigration selection
        public ImmigrantOptionViewModel SelectedImmigrant { get; set; }

        // -------------------------------------------------
        // HUD properties
        // -------------------------------------------------
        public int Gold => _state.Gold;

        /// <summary>
        /// Like Gold, these are live reads from the state and depend on RaiseHudUpdates for change
        /// notifications.
        /// </summary>
        public int WagonsUsed  => _state.WagonsUsed;
        public int WagonsTotal => _state.WagonsTotal;

        public int ShipsUsed   => _state.ShipsUsed;
        public int ShipsTotal  => _state.ShipsTotal;

        // Coalesce all HUD notifications here.
        private void RaiseHudUpdates()
        {
            // Any new HUD property must be added to this list, because the getters only read the
            // state and nothing else here raises their names.
            OnPropertyChanged(nameof(Gold));

            OnPropertyChanged(nameof(WagonsUsed));
            OnPropertyChanged(nameof(WagonsTotal));

            OnPropertyChanged(nameof(ShipsUsed));
            OnPropertyChanged(nameof(ShipsTotal));

            OnPropertyChanged(nameof(TurnNumber));
            OnPropertyChanged(nameof(Year));
        }

        // Public hook to force an immediate HUD refresh.
        public void RefreshHud()
        {
            // Sub-panels and HudRefresher are given this method as a delegate, so they can trigger
            // the same notifications without a reference to this view model.
            RaiseHudUpdates();
        }

        // -------------------------------------------------
        // Commands
        // -------------------------------------------------
        public RelayCommand<object> NextTurnCommand              { get; }
        /// <summary>
        /// The tile command carries a nullable tuple so the view can pass null to clear the
        /// selection.
        /// </summary>
        public RelayCommand<DwellingViewModel> SelectDwellingCommand { get; }
        public RelayCommand<(int x, int y)?> SelectTileCommand   { get; }
        public RelayCommand<object> ShowMapCommand               { get; }
        public RelayCommand<object> ShowDwellingCommand          { get; }
        public RelayCommand<object> ShowImmigrationCommand       { get; }
        public RelayCommand<object> ShowTradeCommand { get; }
        public RelayCommand<object> ShowTransferCommand { get; }

        /// <summary>
        /// _state and _engine are assigned first because every sub-panel built below captures them,
        /// and Map receives this view model itself.
        /// </summary>
        public GameViewModel(GameState state, GameEngineService engine)
        {
            _state  = state;
            _engine = engine;

            UI = new PanelController();
            Map = new MapPanelViewModel(this);
            Dwellings = new ObservableCollection<DwellingViewModel>();
            foreach (var d in _state.Dwellings)
                Dwellings.Add(new DwellingViewModel(d));
            // Immigration receives the Europe part of the state as its own argument as well as the
            // whole state.
            Immigration = new ImmigrationPanelViewModel(_state.Europe, _engine, _state, RefreshHud);
            Trade = new TradePanelViewModel(_state, _engine, RefreshHud);
            Transfer = new TransferPanelViewModel(_state, _engine, RefreshHud);

            // Default panel = MAP
            UI.ShowMap(this);

            // Command wiring
            NextTurnCommand = new RelayCommand<object>(_ => OnNextTurn());
            SelectDwellingCommand = new RelayCommand<DwellingViewModel>(OnSelectDwelling);
            SelectTileCommand = new RelayCommand<(int x, int y)?>(OnSelectTile);

            ShowMapCommand = new RelayCommand<object>(_ => UI.ShowMap(this));
            ShowDwellingCommand = new RelayCommand<object>(_ =>
            {
                // Without a selected dwelling the command does nothing, so the current panel stays
                // open.
                if (SelectedDwelling != null)
                {
                    // Tell the map to scroll to this dwelling first.
                    Map.ScrollTarget = (SelectedDwelling.Model.X, SelectedDwelling.Model.Y);
                    
                    UI.ShowDwelling(
                        SelectedDwelling.Model,
                        _state,
                        _engine,
                        RefreshHud,
                        Map);                        
                }
            });
            ShowImmigrationCommand = new RelayCommand<object>(_ =>
                UI.ShowImmigration(_state, _engine, RefreshHud));

            ShowTradeCommand = new RelayCommand<object>(_ =>
                UI.ShowTrade(_state, _engine, RefreshHud));

            ShowTransferCommand = new RelayCommand<object>(_ =>
                UI.ShowTransfer(_state, _engine, RefreshHud));
        }

        // -------------------------------------------------
        // End-of-game support
        // -------------------------------------------------
        public Action OnGameEnded { get; set; }

        public bool IsGameEnded { get; set; }

        // -------------------------------------------------
        // Event handlers
        // -------------------------------------------------
        private void OnNextTurn()
        {
            // A game already flagged as ended does not process further turns.
            if (IsGameEnded) return;

            _engine.ProcessTurn(_state);
            
            // Checked again because the flag may be set while ProcessTurn runs, and in that case
            // no refresh follows.
            if (IsGameEnded) return;

            // Rebuild Dwellings list to reflect any newly founded ones.
            Dwellings.Clear();
            // Clear raises a Reset and each Add raises its own change, so bound lists redraw with
            // the new wrappers, including any dwelling founded this turn.
            foreach (var d in _state.Dwellings)
                Dwellings.Add(new DwellingViewModel(d));

            // Refresh sub-panels so they see the updated state:
            Map.Refresh();
            // Each sub-panel rebuilds its own lists from the shared state, since none of them
            // observes the state directly.
            Immigration.Refresh();               // immigration grid
            Trade.Refresh();
            Transfer.Refresh();

            // If the Dwelling panel is open, update it in place instead of rebuilding.
            if (UI.CurrentPanel is DwellingDetailPanelViewModel dwellingPanelViewModel)
            {
                // Only the detail panel, when it is the current panel, gets an in-place refresh;
                // other panel types are left as they are.
                dwellingPanelViewModel.RefreshDwelling();
            }

            // HUD + collections
            OnPropertyChanged(nameof(Dwellings));
            // The Map and Immigration instances are unchanged, so these notifications only make
            // bindings re-read them.
            OnPropertyChanged(nameof(Map));
            OnPropertyChanged(nameof(Immigration));
            RaiseHudUpdates();
        }

        private void OnSelectDwelling(DwellingViewModel vm)
        {
            // Routed through the property so the change notification and same-value check apply.
            SelectedDwelling = vm;
        }

        private void OnSelectTile((int x, int y)? tile)
        {
            SelectedTile = tile;
        }
    }
}
