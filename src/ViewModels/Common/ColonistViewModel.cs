/*
 * Wraps a Colonist model for binding. Every read and write goes straight to the wrapped instance,
 * so its state is shared with any other code holding the same Colonist. Each setter writes and
 * raises change notification only when the new value differs from the current one, so assigning
 * the same value is silent.
 */
namespace ColonizationGame.ViewModels.Common
{
    using ColonizationGame.Models.Dwellings;
    using System;

    public sealed class ColonistViewModel : ViewModelBase
    {
        private readonly Colonist _model;

        public ColonistViewModel(Colonist model)
        {
            _model = model;
        }

        /// <summary>
        /// Maps the colonist type to a packed image resource; any type not listed in the switch
        /// falls back to the general colonist icon.
        /// </summary>
        public string IconPath
        {
            get
            {
                switch (_model.Type)
                {
                    case ColonistType.Blacksmith:
                        return @"pack://application:,,,/Images/Dwellings/colBlacksmith.png";
                    case ColonistType.Carpenter:
                        return @"pack://application:,,,/Images/Dwellings/colCarpenter.png";
                    case ColonistType.Farmer:
                        return @"pack://application:,,,/Images/Dwellings/colFarmer.png";
                    case ColonistType.Fisherman:
                        return @"pack://application:,,,/Images/Dwellings/colFisherman.png";
                    case ColonistType.Miner:
                        return @"pack://application:,,,/Images/Dwellings/colMiner.png";
                    case ColonistType.Trapper:
                        return @"pack://application:,,,/Images/Dwellings/colTrapper.png";
                    case ColonistType.Woodsman:
                        return @"pack://application:,,,/Images/Dwellings/colWoodsman.png";
                    case ColonistType.Dreg:
                        return @"pack://application:,,,/Images/Dwellings/colDreg.png";
                    default:
                        return @"pack://application:,,,/Images/Dwellings/colGeneral.png";
                }
            }
        }

        public ColonistType Type
        {
            get => _model.Type;
            set
            {
                if (_model.Type != value)
                {
                    _model.Type = value;
                    OnPropertyChanged(nameof(Type));
                }
            }
        }

        public string Name
        {
            get => _model.Name;
            set
            {
                if (_model.Name != value)
                {
                    _model.Name= value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Null means the colonist works no tile. Because IsAssigned is derived from this value, a
        /// change notifies both properties.
        /// </summary>
        public (int X, int Y)? AssignedTile
        {
            get => _model.AssignedTile;
            set
            {
                // Nullable tuple equality treats two nulls as equal and otherwise compares X and
                // Y, so reassigning the same coordinates raises nothing.
                if (_model.AssignedTile != value)
                {
                    _model.AssignedTile = value;
                    OnPropertyChanged(nameof(AssignedTile));
                    OnPropertyChanged(nameof(IsAssigned));
                }
            }
        }

        public bool IsAssigned => _model.AssignedTile.HasValue;

        /// <summary>
        /// Exposes the wrapped instance itself; changes made through it bypass this view model's
        /// notifications.
        /// </summary>
        public Colonist Model => _model;
    }
}
