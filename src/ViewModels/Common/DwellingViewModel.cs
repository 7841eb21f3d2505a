using ColonizationGame.Models.Dwellings;

namespace ColonizationGame.ViewModels.Common
{
    /// <summary>
    /// A dwelling as the lists show it: by its name.
    /// </summary>
    public sealed class DwellingViewModel : ViewModelBase
    {
        public DwellingViewModel(Dwelling model)
        {
            Model = model;
        }

        public Dwelling Model { get; }
        public string Name => Model.Name;
    }
}
