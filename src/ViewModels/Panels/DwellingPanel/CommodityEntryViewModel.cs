/*
 * An immutable table row. All five values are set once in the constructor, so showing a changed
 * stock means building a new row.
 */
namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    /// <summary>
    /// One row of the dwelling's commodity table.
    /// </summary>
    public sealed class CommodityEntryViewModel
    {
        public string Name { get; }
        public int Stock { get; }
        public int NetChange { get; }
        public int Production { get; }
        public string ErrorMessage { get; }

        public CommodityEntryViewModel(string name, int stock, int netChange, int production, string errorMessage)
        {
            Name = name;
            Stock = stock;
            NetChange = netChange;
            Production = production;
            ErrorMessage = errorMessage;
        }
    }
}
