using System.Collections.ObjectModel;

namespace ColonizationGame.Models.Core
{
    /// <summary>
    /// The game's message log, observable so a view can show it as it grows.
    /// </summary>
    public sealed class GameLog : ObservableCollection<string>
    {
    }
}
