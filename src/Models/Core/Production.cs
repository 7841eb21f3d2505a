/*
 * A plain mutable record of six per-turn amounts: food, wood, ore, tools, fur and tax. They can be
 * set one by one or all at once through the second constructor, and no ranges are checked.
 */
namespace ColonizationGame.Models.Core
{
    public sealed class Production
    {
        public int Food { get; set; }
        public int Wood { get; set; }
        public int Ore { get; set; }
        public int Tools { get; set; }
        public int Fur { get; set; }
        public int Tax { get; set; }

        public Production() { }

        public Production(int food, int wood, int ore, int tools, int fur,
            int tax)
        {
            Food = food;
            Wood = wood;
            Ore = ore;
            Tools = tools;
            Fur = fur;
            Tax = tax;
        }
    }
}
