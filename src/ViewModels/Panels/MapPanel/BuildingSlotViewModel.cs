/*
 * Describes one worker position inside a building icon. It holds a fixed index, a rectangle in the
 * icon's local pixel coordinates, an optional colonist occupant and a highlight flag. Each setter
 * raises notifications only on an actual change, and also raises the derived properties that
 * depend on it, so bindings on X, Y, Width, Height, IsEmpty and HasOccupant follow.
 */
using System.Windows;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.Panels.MapPanel
{
    public class BuildingSlotViewModel : ViewModelBase
    {
        public BuildingSlotViewModel(int index, Rect bounds)
        {
            Index = index;
            // Assigned through the property, so the change check and notifications run from the
            // start.
            Bounds = bounds;
        }

        public int Index { get; }

        private Rect _bounds;

        /// <summary>
        /// Slot rectangle in local building coordinates.
        /// </summary>
        public Rect Bounds
        {
            get => _bounds;
            set
            {
                // Rect equality compares X, Y, Width and Height, so a rectangle with the same four
                // values raises nothing.
                if (_bounds != value)
                {
                    _bounds = value;
                    OnPropertyChanged(nameof(Bounds));

                    // Convenience for binding:
                    OnPropertyChanged(nameof(Bounds));
                    OnPropertyChanged(nameof(X));
                    OnPropertyChanged(nameof(Y));
                    OnPropertyChanged(nameof(Width));
                    OnPropertyChanged(nameof(Height));
                }
            }
        }

        // Bindable helpers:
        public double X      => _bounds.X;
        public double Y      => _bounds.Y;
        public double Width  => _bounds.Width;
        public double Height => _bounds.Height;

        /// <summary>
        /// Left and Top treat X and Y as the slot's centre. For example, Bounds (20, 44, 40, 40)
        /// gives Left 0 and Top 24.
        /// </summary>
        public double Left => X - Width / 2.0;
        public double Top  => Y - Height / 2.0;

        private ColonistViewModel _occupant;

        /// <summary>
        /// Colonist assigned to this slot, or null when empty.
        /// </summary>
        public ColonistViewModel Occupant
        {
            get => _occupant;
            set
            {
                // Setting the same occupant again raises no notifications.
                if (_occupant != value)
                {
                    _occupant = value;
                    OnPropertyChanged(nameof(Occupant));
                    OnPropertyChanged(nameof(IsEmpty));
                    OnPropertyChanged(nameof(HasOccupant));
                }
            }
        }

        /// <summary>
        /// IsEmpty and HasOccupant are always opposites, and both are re-raised whenever Occupant
        /// changes.
        /// </summary>
        public bool IsEmpty      => Occupant == null;
        public bool HasOccupant  => Occupant != null;

        private bool _isHighlighted;

        /// <summary>
        /// True while this slot is highlighted.
        /// </summary>
        public bool IsHighlighted
        {
            get => _isHighlighted;
            set
            {
                if (_isHighlighted != value)
                {
                    _isHighlighted = value;
                    OnPropertyChanged(nameof(IsHighlighted));
                }
            }
        }
    }
}
