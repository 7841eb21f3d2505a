/*
 * Exercises GameEngineService on a freshly started game: map set-up, one turn of production and
 * gold, the tutorial end condition, sending an immigrant through the transfer panel and exploring
 * tiles for treasure. Each test builds its own engine through StartedEngine, so the tests share no
 * state.
 */
using System.Linq;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using ColonizationGame.ViewModels.Panels.TransferPanel;
using Xunit;

namespace ColonizationGame.Tests
{
    public class EngineTests
    {
        private static GameEngineService StartedEngine()
        {
            var engine = new GameEngineService();
            engine.StartNewGame();
            // Loads the tutorial goals after StartNewGame, so that ProcessTurn has an end
            // condition to check against.
            engine.State.VictoryConditions = VictoryCondition.LoadConditionsFromScenario(GameState.SCEN_TUTORIAL);
            return engine;
        }

        [Fact]
        public void NewGame_FillsTheMap_AndPlacesDwellingsOnKnownGround()
        {
            var state = StartedEngine().State;

            Assert.All(state.Map.Cast<Tile>(), Assert.NotNull);
            Assert.Equal(2, state.Dwellings.Count);
            foreach (var d in state.Dwellings)
            {
                Assert.Same(d, state.Map[d.X, d.Y].Dwelling);
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = -1; dy <= 1; dy++)
                        Assert.Equal(Visibility.Known, state.Map[d.X + dx, d.Y + dy].Visibility);
                // Each dwelling is expected to hold exactly one colonist with no assigned tile.
                Assert.Single(d.Colonists, c => c.AssignedTile == null);
            }
            Assert.Equal(2, state.Europe.AvailableImmigrants.Count);
            Assert.Equal(GameEngineService.StartTreasureCount, state.Map.Cast<Tile>().Sum(t => t.Treasures.Count));
            // Treasure may lie only on tiles that are still unexplored at the start.
            Assert.DoesNotContain(state.Map.Cast<Tile>(), t => t.Visibility == Visibility.Known && t.Treasures.Count > 0);
        }

        [Fact]
        public void ProcessTurn_AddsNetProductionAndGold_AndFreesWagons()
        {
            var engine = StartedEngine();
            var state = engine.State;
            // Set to a non-zero value so that the reset to 0 after the turn can be seen.
            state.WagonsUsed = 2;
            // Stocks and production are recorded before the turn, because the turn changes the
            // stocks.
            var before = state.Dwellings.Select(d => (d.Food, d.Wood, d.Ore, Prod: engine.CalculateProduction(d))).ToList();
            // The expected gold is the starting gold plus every dwelling's raw gold and raw tax.
            int expectedGold = state.Gold + before.Sum(b => b.Prod.RawGold + b.Prod.RawTax);

            engine.ProcessTurn(state);

            for (int i = 0; i < before.Count; i++)
            {
                var d = state.Dwellings[i];
                Assert.Equal(before[i].Food + before[i].Prod.NetFood, d.Food);
                Assert.Equal(before[i].Wood + before[i].Prod.NetWood, d.Wood);
                Assert.Equal(before[i].Ore + before[i].Prod.NetOre, d.Ore);
            }
            Assert.Equal(expectedGold, state.Gold);
            Assert.Equal(2, state.TurnNumber);
            Assert.Equal(0, state.WagonsUsed);
        }

        [Fact]
        public void GameEnded_IsRaisedOnTheTurnTheTutorialGoalIsReached()
        {
            var engine = StartedEngine();
            var state = engine.State;
            int ended = 0;
            engine.GameEnded += () => ended++;
            var unknown = state.Map.Cast<Tile>().Where(t => t.Visibility == Visibility.Unknown).ToList();
            int known = state.Map.Length - unknown.Count;
            // Reveals just enough unknown tiles to bring the known count to 119, one short of the
            // tutorial goal.
            unknown.Take(119 - known).ToList().ForEach(t => t.Visibility = Visibility.Known);

            // At 119 known tiles the goal is unmet, so the event must not fire.
            engine.ProcessTurn(state);
            Assert.Equal(0, ended);

            // unknown[119 - known] is the first tile that Take skipped, so revealing it gives
            // exactly 120 known tiles.
            unknown[119 - known].Visibility = Visibility.Known;
            engine.ProcessTurn(state);
            Assert.Equal(1, ended);
            Assert.Equal(VictoryCondition.GameEndType.OR_MAJOR, state.LastEndType);
        }

        [Fact]
        public void TransferPanel_SendsAnImmigrantToADwelling()
        {
            var engine = StartedEngine();
            var state = engine.State;
            int hudRefreshes = 0;
            var panel = new TransferPanelViewModel(state, engine, () => hudRefreshes++);
            var immigrant = state.Europe.AvailableImmigrants[0];
            var dwelling = state.Dwellings[1];
            // Selections go through the panel's own item lists; indexes 0 and 1 match the
            // immigrant and dwelling captured above.
            panel.SelectedImmigrant = panel.Immigrants[0];
            panel.SelectedDwelling = panel.Dwellings[1];

            panel.AssignImmigrantCommand.Execute(null);

            // The immigrant is expected to arrive as the dwelling's last colonist, with no tile
            // and with its type and name kept.
            var arrived = dwelling.Colonists.Last();
            Assert.Equal((immigrant.Type, immigrant.Name), (arrived.Type, arrived.Name));
            Assert.Null(arrived.AssignedTile);
            Assert.DoesNotContain(immigrant, state.Europe.AvailableImmigrants);
            Assert.Single(panel.Immigrants);
            // The HUD callback given to the panel is expected to run once for the assignment.
            Assert.Equal(1, hudRefreshes);
        }

        [Fact]
        public void ExploreTile_TakesItsTreasures_IntoTheNearestDwellingAndTreasury()
        {
            var engine = StartedEngine();
            var state = engine.State;
            var tile = state.Map[4, 9];
            // Forces the tile to Unknown with a fixed set of treasures, one Farmer and 50 Gold, so
            // the outcome does not depend on what StartNewGame put there.
            tile.Visibility = Visibility.Unknown;
            tile.Treasures.Clear();
            tile.Treasures.Add(new TileTreasure { Type = TreasureType.Farmer, Quantity = 1 });
            tile.Treasures.Add(new TileTreasure { Type = TreasureType.Commodity, Commodity = CommodityType.Gold, Quantity = 50 });
            int colonists = state.Dwellings[0].Colonists.Count;

            var found = engine.ExploreTile(state, 4, 9);

            Assert.Equal(2, found.Count);
            Assert.Equal(Visibility.Known, tile.Visibility);
            Assert.Empty(tile.Treasures);
            // 500 starting gold plus the 50 found gives 550, and the farmer is expected to join
            // Dwellings[0].
            Assert.Equal(550, state.Gold);
            Assert.Equal(colonists + 1, state.Dwellings[0].Colonists.Count);
            var farmer = state.Dwellings[0].Colonists.Last();
            Assert.Equal(ColonistType.Farmer, farmer.Type);
            Assert.Null(farmer.AssignedTile);
        }

        [Fact]
        public void ExploreTile_OnAKnownTile_ChangesNothing()
        {
            var engine = StartedEngine();
            var state = engine.State;
            var tile = state.Map[4, 5];
            tile.Treasures.Add(new TileTreasure { Type = TreasureType.Commodity, Commodity = CommodityType.Gold, Quantity = 50 });

            // Tile (4, 5) is expected to be Known after StartNewGame, so exploring it finds
            // nothing and leaves the added treasure and the 500 gold in place.
            Assert.Empty(engine.ExploreTile(state, 4, 5));
            Assert.Single(tile.Treasures);
            Assert.Equal(500, state.Gold);
        }
    }
}
