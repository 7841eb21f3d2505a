/*
 * Checks the model rules without an engine. These cover tile yields and building boosts from
 * ProductionCalculator, the sharing of ore between manufacturing buildings, food upkeep and tax,
 * and worker limits. They also cover shortage messages, wagon transfers and starvation from
 * TransferCalculator, and the victory-condition checks. Most tests build their state by hand
 * through StateWithDwelling, which adds the dwelling to the state but does not set it on any tile.
 */
using System.Linq;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using Xunit;

namespace ColonizationGame.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// A state whose map is all Field, Unknown, with one dwelling at (5, 5).
        /// </summary>
        internal static GameState StateWithDwelling(out Dwelling dwelling)
        {
            var state = new GameState();
            // Every cell gets the same terrain, so yields in these tests depend only on the
            // colonist and the buildings.
            for (int x = 0; x < GameState.MapWidth; x++)
                for (int y = 0; y < GameState.MapHeight; y++)
                    state.Map[x, y] = new Tile { X = x, Y = y, Terrain = TerrainType.Field };
            dwelling = new Dwelling { Name = "Test", X = 5, Y = 5 };
            state.Dwellings.Add(dwelling);
            return state;
        }

        [Fact]
        public void TileYield_AddsSpecialistBonus_AndTakesOneFromDreg()
        {
            var calc = new ProductionCalculator();
            var field = new Tile { Terrain = TerrainType.Field };

            // The Miner's 4 is the field's yield without a food bonus; the Farmer gets 2 more and
            // the Dreg 1 less.
            Assert.Equal(6, calc.CalculateTileOutput(field, new Colonist(ColonistType.Farmer), null));
            Assert.Equal(3, calc.CalculateTileOutput(field, new Colonist(ColonistType.Dreg), null));
            Assert.Equal(4, calc.CalculateTileOutput(field, new Colonist(ColonistType.Miner), null));
        }

        [Fact]
        public void ResourceBuilding_BoostsOnlyItsCommodity()
        {
            var calc = new ProductionCalculator();
            var dwelling = new Dwelling();
            dwelling.Buildings.Add(new Building(BuildingType.Grocery, BuildingLevel.Home));
            var farmer = new Colonist(ColonistType.Farmer);

            // The Grocery raises the Farmer's field output from 6 to 9, while the Woods output
            // gets no boost.
            Assert.Equal(9, calc.CalculateTileOutput(new Tile { Terrain = TerrainType.Field }, farmer, dwelling));
            Assert.Equal(4, calc.CalculateTileOutput(new Tile { Terrain = TerrainType.Woods }, farmer, dwelling));
        }

        [Fact]
        public void Manufacturing_SharesTooLittleOre_CastIronFirst()
        {
            var state = StateWithDwelling(out var dwelling);
            // 2 Ore is too little for both buildings, since the foundry alone could use 3.
            dwelling.Ore = 2;
            var foundry = new Building(BuildingType.Foundry, BuildingLevel.Home);
            var forge = new Building(BuildingType.Forge, BuildingLevel.Home);
            foundry.TryAssignWorker(new Colonist(ColonistType.Colonist));
            forge.TryAssignWorker(new Colonist(ColonistType.Colonist));
            // The forge is added before the foundry, so cast iron getting the ore first does not
            // follow the list order.
            dwelling.Buildings.Add(forge);
            dwelling.Buildings.Add(foundry);

            var result = new ProductionCalculator().CalculateProduction(dwelling, state);

            // Cast iron takes both units of ore and makes 2 of a possible 3 (Low Ore); tools get
            // none (No Ore), and ore use comes to 2.
            Assert.Equal(2, result.RawCastIron);
            Assert.Equal(3, result.RawPotentialCastIron);
            Assert.Equal("Low Ore", result.Shortages[CommodityType.CastIron]);
            Assert.Equal(0, result.RawTools);
            Assert.Equal("No Ore", result.Shortages[CommodityType.Tools]);
            Assert.Equal(2, result.OreConsumption);
            // The forge still counts as staffed even though it produced nothing.
            Assert.True(dwelling.HasWorkersForOutput(CommodityType.Tools));
        }

        [Fact]
        public void Production_CountsUpkeep_ExceptTheCentreWorker()
        {
            var state = StateWithDwelling(out var dwelling);
            // The first colonist works the dwelling's own square, the farmer works the
            // neighbouring (5, 4), and the third has no tile.
            dwelling.Colonists.Add(new Colonist(ColonistType.Colonist) { AssignedTile = (5, 5) });
            dwelling.Colonists.Add(new Colonist(ColonistType.Farmer) { AssignedTile = (5, 4) });
            dwelling.Colonists.Add(new Colonist(ColonistType.Colonist));

            var result = new ProductionCalculator().CalculateProduction(dwelling, state);

            // The two tile workers give 10 food; the upkeep of 4 covers only the two colonists off
            // the centre, leaving 6 net, while tax counts all three.
            Assert.Equal(10, result.RawFood);
            Assert.Equal(4, result.FoodConsumption);
            Assert.Equal(6, result.NetFood);
            Assert.Equal(3 * GameState.TAX_PER_COLONIST, result.RawTax);
        }

        [Fact]
        public void Building_RefusesWorkersPastItsLevel_AndTwice()
        {
            var shop = new Building(BuildingType.Forge, BuildingLevel.Shop);
            var first = new Colonist(ColonistType.Colonist);

            // A Shop takes two workers; a colonist already working there is refused, and so is a
            // third worker.
            Assert.True(shop.TryAssignWorker(first));
            Assert.False(shop.TryAssignWorker(first));
            Assert.True(shop.TryAssignWorker(new Colonist(ColonistType.Colonist)));
            Assert.False(shop.TryAssignWorker(new Colonist(ColonistType.Colonist)));
            Assert.Equal(2, shop.Workers.Count);
        }

        [Fact]
        public void ShortageMessage_TellsNoFromLow()
        {
            var dwelling = new Dwelling();
            dwelling.Colonists.Add(new Colonist(ColonistType.Colonist));

            // With one colonist, 0 food reads No, 1 reads Low, and 2 gives no message.
            Assert.Equal("No Food", dwelling.GetShortageMessage(CommodityType.Food));
            dwelling.Food = 1;
            Assert.Equal("Low Food", dwelling.GetShortageMessage(CommodityType.Food));
            dwelling.Food = 2;
            Assert.Null(dwelling.GetShortageMessage(CommodityType.Food));
        }

        [Fact]
        public void Transfer_MovesGoodsAndUsesAWagon_OrChangesNothing()
        {
            var state = new GameState { WagonsTotal = 1 };
            var from = new Dwelling { Name = "A", Food = 10, Ore = 5 };
            var to = new Dwelling { Name = "B" };
            var calc = new TransferCalculator();

            // Asking for 11 food from a stock of 10 fails without moving anything or using a
            // wagon.
            Assert.False(calc.TransferResources(state, from, to, 11, 0, 0, 0));
            Assert.Equal(10, from.Food);
            Assert.Equal(0, state.WagonsUsed);

            // The first and third amounts are food and ore: 4 food and 5 ore move, and the one
            // wagon is used.
            Assert.True(calc.TransferResources(state, from, to, 4, 0, 5, 0));
            Assert.Equal((6, 0), (from.Food, from.Ore));
            Assert.Equal((4, 5), (to.Food, to.Ore));
            Assert.Equal(1, state.WagonsUsed);

            // With WagonsTotal 1 and that wagon already used, the next transfer fails even though
            // food remains.
            Assert.False(calc.TransferResources(state, from, to, 1, 0, 0, 0));
            Assert.Equal(6, from.Food);
            Assert.Equal("Transfer failed: No wagons available.", state.Log.Last());
        }

        [Fact]
        public void Starvation_ClampsFoodToZero()
        {
            var state = new GameState();
            var dwelling = new Dwelling { Name = "A", Food = -3 };

            // Food below zero is set back to 0, and the starvation is logged.
            new TransferCalculator().CheckStarvation(dwelling, state);

            Assert.Equal(0, dwelling.Food);
            Assert.Equal("A has starved!", state.Log.Last());
        }

        [Fact]
        public void TutorialGoal_IsMetAt120KnownTiles()
        {
            var state = StateWithDwelling(out _);
            state.VictoryConditions = VictoryCondition.LoadConditionsFromScenario(GameState.SCEN_TUTORIAL);
            var tiles = state.Map.Cast<Tile>().Take(120).ToList();
            // Reveals 119 of the first 120 tiles; all the other tiles stay Unknown, so exactly 119
            // are Known.
            tiles.Skip(1).ToList().ForEach(t => t.Visibility = Visibility.Known);

            Assert.False(state.EndGameCheck());

            tiles[0].Visibility = Visibility.Known;
            Assert.True(state.EndGameCheck());
            Assert.Equal(VictoryCondition.GameEndType.OR_MAJOR, state.LastEndType);
            // The reason line gives the counted tiles and the needed tiles, 120/120.
            Assert.Equal("Major: Squares explored: 120/120", state.LastEndReasonLines.Single());
        }

        [Fact]
        public void MetLossGoal_WinsOverMetSuccess()
        {
            var state = StateWithDwelling(out _);
            // A goal of exploring 0 tiles is met at once, and the survive goal is expected to be
            // met too; when both are met, the loss is reported.
            state.VictoryConditions = new System.Collections.Generic.List<VictoryCondition>
            {
                new VictoryCondition(VictoryCondition.VictoryType.SQUARESEXPLORED, VictoryCondition.GameEndType.OR_MAJOR, 0),
                new VictoryCondition(VictoryCondition.VictoryType.SURVIVEUNTIL, VictoryCondition.GameEndType.OR_LOSS, 1),
            };

            Assert.True(state.EndGameCheck());
            Assert.Equal(VictoryCondition.GameEndType.OR_LOSS, state.LastEndType);
        }

        [Fact]
        public void ColonistIcons_DifferForEveryType()
        {
            var paths = System.Enum.GetValues<ColonistType>()
                .Select(t => new ViewModels.Common.ColonistViewModel(new Colonist(t)).IconPath).ToList();

            // Each ColonistType must have its own icon path; a duplicate would make the Distinct
            // count shorter than the list.
            Assert.Equal(paths.Count, paths.Distinct().Count());
        }

        [Fact]
        public void OrGroup_IsMetByOneOfItsGoals_AndGroupNeedsAll()
        {
            var state = StateWithDwelling(out _);
            // The OR_MAJOR pair has one goal met (0 tiles) and one unmet (survive until 99), so
            // that group is met; the AND_MINOR pair holds the same two goals, so it is not.
            state.VictoryConditions = new System.Collections.Generic.List<VictoryCondition>
            {
                new VictoryCondition(VictoryCondition.VictoryType.SQUARESEXPLORED, VictoryCondition.GameEndType.OR_MAJOR, 0),
                new VictoryCondition(VictoryCondition.VictoryType.SURVIVEUNTIL, VictoryCondition.GameEndType.OR_MAJOR, 99),
                new VictoryCondition(VictoryCondition.VictoryType.SQUARESEXPLORED, VictoryCondition.GameEndType.AND_MINOR, 0),
                new VictoryCondition(VictoryCondition.VictoryType.SURVIVEUNTIL, VictoryCondition.GameEndType.AND_MINOR, 99),
            };

            Assert.Equal(VictoryCondition.GameEndType.OR_MAJOR, VictoryCondition.GetResultProgress(state, state.HumanSide, out _));
            // With the OR goals removed, only the unmet AND group is left, which gives NONE.
            state.VictoryConditions.RemoveRange(0, 2);
            Assert.Equal(VictoryCondition.GameEndType.NONE, VictoryCondition.GetResultProgress(state, state.HumanSide, out _));
        }
    }
}
