/*
 * Moves stored food, wood, ore and tools from one dwelling to another at the cost of one wagon. It
 * also clamps a dwelling's negative food to zero and logs the starvation. Both methods write their
 * results to the game log.
 */
using ColonizationGame.Models.Dwellings;

namespace ColonizationGame.Models.Core
{
    public sealed class TransferCalculator
    {
        public bool TransferResources(
            GameState state,
            Dwelling from,
            Dwelling to,
            int food, int wood, int ore, int tools)
        {
            // Wagon capacity check
            if (state.WagonsUsed + 1 > state.WagonsTotal)
            {
                state.Log.Add("Transfer failed: No wagons available.");
                return false;
            }

            if (from.Food < food ||
                from.Wood < wood ||
                from.Ore < ore ||
                from.Tools < tools)
            {
                state.Log.Add("Transfer failed: Insufficient resources.");
                return false;
            }

            // Deduct from source
            from.Food -= food;
            from.Wood -= wood;
            from.Ore -= ore;
            from.Tools -= tools;

            // Add to destination
            to.Food += food;
            to.Wood += wood;
            to.Ore += ore;
            to.Tools += tools;

            // Each transfer takes one wagon whatever the amounts, and nothing here frees it again.
            state.WagonsUsed++;

            state.Log.Add(
                $"Transferred: {food} food, {wood} wood, {ore} ore, {tools} tools " +
                $"from {from.Name} to {to.Name}.");

            return true;
        }

        public void CheckStarvation(Dwelling dwelling, GameState state)
        {
            if (dwelling.Food < 0)
            {
                dwelling.Food = 0;
                state.Log.Add($"{dwelling.Name} has starved!");
            }
        }
    }
}
