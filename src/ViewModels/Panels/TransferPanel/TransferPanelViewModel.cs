/*
 * Backs a panel that sends an immigrant waiting in Europe to a dwelling. Refresh rebuilds both
 * selectable lists from the shared GameState, wrapping each available immigrant and each dwelling
 * anew. The assign command acts only when both an immigrant and a dwelling are selected: it asks
 * the engine to make the assignment, removes the immigrant from Europe's list, refreshes the lists
 * and calls the HUD callback.
 */
using System;
using System.Collections.ObjectModel;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Europe;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.Common;
using ColonizationGame.ViewModels.Panels.EuropePanel;
using ColonizationGame.ViewModels.Panels.MapPanel;

namespace ColonizationGame.ViewModels.Panels.TransferPanel
{
    public sealed class TransferPanelViewModel : ViewModelBase, IPanelViewModel
    {
        private readonly GameState _state;
        private readonly GameEngineService _engine;
        private readonly Action _refreshHud;

        public string Title => "Transfer Immigrants";

        public ObservableCollection<ImmigrantOptionViewModel> Immigrants { get; }

        public ObservableCollection<DwellingViewModel> Dwellings { get; }

        /// <summary>
        /// Both selections are plain auto-properties: they raise no change notification, and
        /// Refresh does not reset them.
        /// </summary>
        public ImmigrantOptionViewModel SelectedImmigrant { get; set; }

        public DwellingViewModel SelectedDwelling { get; set; }

        public RelayCommand<object> AssignImmigrantCommand { get; }

        public TransferPanelViewModel(
            GameState state,
            GameEngineService engine,
            Action refreshHud)
        {
            _state = state;
            _engine = engine;
            _refreshHud = refreshHud;

            Immigrants = new ObservableCollection<ImmigrantOptionViewModel>();
            Dwellings  = new ObservableCollection<DwellingViewModel>();

            AssignImmigrantCommand = new RelayCommand<object>(_ =>
                OnAssignImmigrant());

            // Called here so the lists are filled as soon as the panel is built.
            Refresh();
        }

        public void Refresh()
        {
            Immigrants.Clear();
            foreach (var opt in _state.Europe.AvailableImmigrants)
            {
                Immigrants.Add(new ImmigrantOptionViewModel(opt));
            }
            
            Dwellings.Clear();
            foreach (var d in _state.Dwellings) 
                Dwellings.Add(new DwellingViewModel(d));

            OnPropertyChanged(nameof(Immigrants));
            OnPropertyChanged(nameof(Dwellings));
        }

        private void OnAssignImmigrant()
        {
            if (SelectedImmigrant == null || SelectedDwelling == null) return;

            _engine.AssignImmigrantToDwelling(
                _state,
                SelectedImmigrant.Model,
                SelectedDwelling.Model);

            // Removal from Europe happens after the engine call, using the same immigrant model
            // that was passed to it.
            _state.Europe.RemoveImmigrant(SelectedImmigrant.Model);

            // Refresh creates new wrappers, so the selected objects are no longer items of the
            // rebuilt lists.
            Refresh();
            _refreshHud();
        }
    }
}
