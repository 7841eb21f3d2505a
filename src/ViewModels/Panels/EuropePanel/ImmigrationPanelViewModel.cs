/*
 * Lists Europe's waiting immigrants by wrapping each ImmigrantOption. RecruitCommand asks the
 * engine to recruit, rebuilds the list, re-reads the price and then runs the HUD callback, because
 * gold has changed. The list is a snapshot, so Refresh must run after any change to
 * AvailableImmigrants.
 */
using System;
using System.Collections.ObjectModel;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Europe;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.Common;

namespace ColonizationGame.ViewModels.Panels.EuropePanel
{
    /// <summary>
    /// Panel for recruiting immigrants in Europe. The Transfer panel sends them to a dwelling.
    /// </summary>
    public sealed class ImmigrationPanelViewModel : ViewModelBase, IPanelViewModel
    {
        private readonly EuropeState _europe;
        private readonly GameEngineService _engine;
        private readonly GameState _state;
        private readonly Action _refreshHud;

        public string Title => "Immigration";

        public ObservableCollection<ImmigrantOptionViewModel> Immigrants { get; }

        public int RecruitPrice => _engine.GetRecruitPrice(_state);

        public RelayCommand<object> RecruitCommand { get; }

        public ImmigrationPanelViewModel(EuropeState europe, GameEngineService engine, GameState state, Action refreshHud)
        {
            _europe = europe;
            _engine = engine;
            _state = state;
            _refreshHud = refreshHud;

            Immigrants = new ObservableCollection<ImmigrantOptionViewModel>();
            RecruitCommand = new RelayCommand<object>(_ =>
            {
                // The result is ignored: on too little gold the engine logs and changes nothing,
                // and the refresh still runs.
                _engine.RecruitImmigrant(_state);
                Refresh();
                _refreshHud();
            });

            Refresh();
        }

        public void Refresh()
        {
            // The whole list is rebuilt because the model's list raises no change events.
            Immigrants.Clear();
            foreach (var opt in _europe.AvailableImmigrants)
                Immigrants.Add(new ImmigrantOptionViewModel(opt));

            // The price grows with each purchase, e.g. 100 + 20 × 2 = 140 after two recruits.
            OnPropertyChanged(nameof(RecruitPrice));
        }
    }
}
