using System.Windows;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    /// <summary>
    /// Read-only tile for non-Home buildings.
    /// Shows building type + simple description.
    /// </summary>
    public sealed class ResourceTileViewModel : ViewModelBase
    {
        private readonly BuildingType? _type;

        public ResourceTileViewModel(BuildingType? type)
        {
            _type = type;
        }

        public string HeaderText =>
            HasBuilding ? TypeName : "Empty";

        /// <summary>
        /// A null type is the only empty case; it gives the "Empty" header, the empty icon, and an
        /// empty description and type name.
        /// </summary>
        public bool HasBuilding => _type.HasValue;

        public string IconPath =>
            HasBuilding
                ? "pack://application:,,,/Images/Dwellings/hammer.png"
                : "pack://application:,,,/Images/Dwellings/empty.png";

        public string Description
        {
            get
            {
                if (!_type.HasValue)
                    return string.Empty;

                // The catalog effect decides the wording: a boost percentage for resource
                // buildings, an input-to-output conversion for manufacturing ones, or a generic
                // name and category for the rest.
                var effect = BuildingEffectsCatalog.GetEffect(_type.Value);

                // Resource (ore / lumber / food / fish / fur)
                if (effect.Category == BuildingCategory.Resource)
                {
                    // A resource building with no boost commodity falls back to its name.
                    if (effect.ResourceBoostCommodity.HasValue)
                    {
                        string resType = effect.ResourceBoostCommodity.Value.ToString();
                        // The multiplier minus one becomes a whole percentage, truncated toward
                        // zero by the int cast; for example, 1.5 gives 50, so the text reads
                        // "Boosts ... by 50%".
                        int percent = (int)((effect.ResourceBoostMultiplier - 1.0) * 100);
                        return $"Boosts {resType} production by {percent}%";
                    }

                    return $"{effect.Name} (Resource building)";
                }

                // Manufacturing (factories / tool shop / carpentry shop / trading post)
                if (effect.Category == BuildingCategory.Manufacturing)
                {
                    // A missing input or output commodity prints as "Unknown" rather than as a
                    // blank.
                    string inputType = effect.InputCommodity?.ToString() ?? "Unknown";
                    string outputType = effect.OutputCommodity?.ToString() ?? "Unknown";

                    // The per-worker figure is the catalog's base output, shown as is with no
                    // worker count applied.
                    return $"Converts {inputType} → {outputType}, {effect.PerWorkerBaseOutput} per worker";
                }

                // Other (Shop etc.) – generic
                return $"{effect.Name} ({effect.Category} building)";
            }
        }

        public string TypeName => _type?.ToString() ?? string.Empty;
    }
}
