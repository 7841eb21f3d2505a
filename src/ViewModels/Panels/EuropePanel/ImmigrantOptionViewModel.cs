using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Europe;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.Panels.EuropePanel
{
    /// <summary>
    /// An immigrant waiting in Europe, as the lists show it.
    /// </summary>
    public sealed class ImmigrantOptionViewModel : ViewModelBase
    {
        public ImmigrantOptionViewModel(ImmigrantOption model)
        {
            Model = model;
        }

        public ImmigrantOption Model { get; }
        public string Name => Model.Name;
        public ColonistType Type => Model.Type;
    }
}
