namespace ColonizationGame.Models.Dwellings
{
    /// <summary>
    /// One entry of a dwelling's build queue.
    /// </summary>
    public sealed class BuildItem
    {
        public BuildItemType Type { get; set; }
        public int RemainingCost { get; set; }
        public int Progress { get; set; }
    }
}
