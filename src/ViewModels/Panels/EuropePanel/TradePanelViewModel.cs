/*
 * TradeGoodViewModel pairs a market good with its price. TradePanelViewModel offers those goods
 * and the dwellings. Buy and Sell both go through Trade, which passes the selected good, the
 * selected dwelling and Amount to the matching engine method, then refreshes the dwellings and the
 * HUD.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Europe;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.Common;

namespace ColonizationGame.ViewModels.Panels.EuropePanel
{
    /// <summary>
    /// A good of Europe's market with its price.
    /// </summary>
    public sealed class TradeGoodViewModel
    {
        /// <summary>
        /// The price is read once, when the panel is built, so later changes to Europe's prices do
        /// not show here.
        /// </summary>
        public TradeGoodViewModel(TradeGood model, int price)
        {
            Model = model;
            Price = price;
        }

        public TradeGood Model { get; }
        public string Name => Model.Name;
        public int Price { get; }
    }

    /// <summary>
    /// Panel for buying goods in Europe for a dwelling, and selling a dwelling's goods there.
    /// </summary>
    public sealed class TradePanelViewModel : ViewModelBase, IPanelViewModel
    {
        private readonly GameState _state;
        private readonly GameEngineService _engine;
        private readonly Action _refreshHud;

        public string Title => "Trade";

        public ObservableCollection<TradeGoodViewModel> Goods { get; }

        public ObservableCollection<DwellingViewModel> Dwellings { get; }

        public TradeGoodViewModel SelectedGood { get; set; }

        public DwellingViewModel SelectedDwelling { get; set; }

        /// <summary>
        /// Passed on unchecked: the engine refuses zero or negative amounts and logs why. Buying 5
        /// Tools at 6 costs 30 gold.
        /// </summary>
        public int Amount { get; set; }

        public RelayCommand<object> BuyCommand { get; }

        public RelayCommand<object> SellCommand { get; }

        public TradePanelViewModel(GameState state, GameEngineService engine, Action refreshHud)
        {
            _state = state;
            _engine = engine;
            _refreshHud = refreshHud;

            Goods = new ObservableCollection<TradeGoodViewModel>(
                TradeGood.AllGoods.Select(g => new TradeGoodViewModel(g, state.Europe.Prices[g])));
            Dwellings = new ObservableCollection<DwellingViewModel>();

            // Both engine methods fit Trade's delegate, so only the method chosen differs between
            // the commands.
            BuyCommand = new RelayCommand<object>(_ => Trade(_engine.BuyGood));
            SellCommand = new RelayCommand<object>(_ => Trade(_engine.SellGood));

            Refresh();
        }

        public void Refresh()
        {
            // Only the dwellings are rebuilt; goods and prices stay as first built.
            Dwellings.Clear();
            foreach (var d in _state.Dwellings)
                Dwellings.Add(new DwellingViewModel(d));
        }

        private void Trade(Func<GameState, TradeGood, Dwelling, int, bool> deal)
        {
            // A good and a dwelling must be chosen. Otherwise nothing happens.
            if (SelectedGood == null || SelectedDwelling == null) return;

            // The result is ignored, since the engine logs failures; the refresh and the HUD
            // update run either way.
            deal(_state, SelectedGood.Model, SelectedDwelling.Model, Amount);
            Refresh();
            _refreshHud();
        }
    }
}
