using ColonizationGame.Models.Dwellings;

namespace ColonizationGame.Models.Europe
{
    /// <summary>
    /// An immigrant waiting in Europe.
    /// </summary>
    public sealed class ImmigrantOption
    {
        public ColonistType Type { get; set; }
        public string Name { get; set; }
    }
}
