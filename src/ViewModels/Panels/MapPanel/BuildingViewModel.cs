/*
 * Read-only wrapper over a Building model that exposes its type, the type's enum name as a display
 * name, and the model itself.
 */
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.Panels.MapPanel
{
    public sealed class BuildingViewModel : ViewModelBase
    {
        private readonly Building _model;

        public BuildingViewModel(Building model)
        {
            _model = model;
        }

        public BuildingType Type => _model.Type;
        public string       Name => _model.Type.ToString();

        public Building Model => _model;
    }
}
