/*
 * Drives the Europe panel view models against a started engine: recruiting immigrants through
 * ImmigrationPanelViewModel, and buying and selling goods for the first dwelling through
 * TradePanelViewModel. Each success and refusal is checked against the state's gold, stocks and
 * log. _hudRefreshes counts the calls of the refresh callback that each panel receives.
 */
using System.Linq;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Europe;
using ColonizationGame.ViewModels.Panels.EuropePanel;
using Xunit;

namespace ColonizationGame.Tests
{
    public class EuropePanelTests
    {
        private readonly GameEngineService _engine = new GameEngineService();
        /// <summary>
        /// xUnit creates a new instance for each test, so this count starts at 0 in every test.
        /// </summary>
        private int _hudRefreshes;

        public EuropePanelTests()
        {
            _engine.StartNewGame();
        }

        /// <summary>
        /// Builds a trade panel that is ready to run, with the chosen good, the first dwelling and
        /// the amount.
        /// </summary>
        private TradePanelViewModel TradePanel(TradeGood good, int amount)
        {
            var panel = new TradePanelViewModel(_engine.State, _engine, () => _hudRefreshes++);
            panel.SelectedGood = panel.Goods.Single(g => g.Model == good);
            panel.SelectedDwelling = panel.Dwellings[0];
            panel.Amount = amount;
            return panel;
        }

        [Fact]
        public void Recruit_PaysTheRisingPrice_ForOneMoreWaitingImmigrant()
        {
            var state = _engine.State;
            var panel = new ImmigrationPanelViewModel(state.Europe, _engine, state, () => _hudRefreshes++);
            Assert.Equal(100, panel.RecruitPrice);

            panel.RecruitCommand.Execute(null);

            // 500 gold less the 100 price leaves 400; the price then rises to 120, and a third
            // immigrant joins the two that were waiting.
            Assert.Equal(400, state.Gold);
            Assert.Equal(1, state.ImmigrantsPurchased);
            Assert.Equal(3, panel.Immigrants.Count);
            Assert.Equal(120, panel.RecruitPrice);
            Assert.Equal(1, _hudRefreshes);
        }

        [Fact]
        public void Recruit_WithoutEnoughGold_ChangesNothing()
        {
            var state = _engine.State;
            state.Gold = 99;
            var panel = new ImmigrationPanelViewModel(state.Europe, _engine, state, () => _hudRefreshes++);

            panel.RecruitCommand.Execute(null);

            Assert.Equal(99, state.Gold);
            Assert.Equal(0, state.ImmigrantsPurchased);
            Assert.Equal(2, panel.Immigrants.Count);
            Assert.Equal("Recruit failed: 100 gold needed, 99 held.", state.Log.Last());
        }

        [Fact]
        public void BuyAndSell_MoveGoldAndTheDwellingsStock()
        {
            var state = _engine.State;
            var dwelling = state.Dwellings[0];

            // 5 Tools cost 30, which is 6 each, leaving 470 gold; selling 4 Ore then brings 12,
            // which is 3 each, and the dwelling's Ore falls from 10 to 6.
            TradePanel(TradeGood.Tools, 5).BuyCommand.Execute(null);
            Assert.Equal(470, state.Gold);
            Assert.Equal(5, dwelling.Tools);

            TradePanel(TradeGood.Ore, 4).SellCommand.Execute(null);
            Assert.Equal(482, state.Gold);
            Assert.Equal(6, dwelling.Ore);
            Assert.Equal(2, _hudRefreshes);
        }

        [Fact]
        public void Trade_IsRefused_ForWantOfStockGoldOrAmount()
        {
            var state = _engine.State;
            var dwelling = state.Dwellings[0];

            TradePanel(TradeGood.Ore, 11).SellCommand.Execute(null);
            Assert.Equal("Sale failed: " + dwelling.Name + " holds only 10 Ore.", state.Log.Last());

            TradePanel(TradeGood.Food, 0).BuyCommand.Execute(null);
            Assert.Equal("Purchase failed: amount must be positive.", state.Log.Last());

            // 84 Tools at 6 each come to 504, which is 4 more than the 500 held.
            TradePanel(TradeGood.Tools, 84).BuyCommand.Execute(null);
            Assert.Equal("Purchase failed: 504 gold needed, 500 held.", state.Log.Last());

            // None of the three refusals may change the gold or the dwelling's Ore, Food or Tools.
            Assert.Equal(500, state.Gold);
            Assert.Equal((10, 20, 0), (dwelling.Ore, dwelling.Food, dwelling.Tools));
        }
    }
}
