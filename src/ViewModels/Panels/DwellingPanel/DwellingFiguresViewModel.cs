/*
 * Builds the view state for one building in the dwelling panel: its picture, the picture's pixel
 * size, worker capacity, the colonists working in it and three positioned slots drawn over the
 * picture. The constructor picks the image from the building level, or a fixed empty image, and
 * reads its pixel size. It then lays out the slots, wraps each model worker in a ColonistViewModel
 * and places those colonists into slots in list order. TryAssignColonist and RemoveColonist change
 * the building model first and the AssignedColonists list second, then rebuild slot occupancy from
 * that list, so list order decides which slot a colonist shows in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.Models.Map;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.MapPanel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    public sealed class DwellingFiguresViewModel : ViewModelBase
    {
        private readonly BuildingViewModel _buildingVM;
        private readonly Building _buildingModel;

        public string ImagePath { get; private set; }
        /// <summary>
        /// Capacity is the building level cast to int, and zero for an empty or missing building;
        /// TryAssignColonist refuses any colonist once AssignedColonists reaches it.
        /// </summary>
        public int Capacity { get; private set; }

        /// <summary>
        /// Pixel size of the building image; the slot layout scales its positions by these values.
        /// </summary>
        public double IconWidth { get; private set; }
        public double IconHeight { get; private set; }

        public ObservableCollection<ColonistViewModel> AssignedColonists { get; }

        // Expose Slots as a property so bindings refresh properly.
        public ObservableCollection<DwellingBuildingSlotViewModel> Slots { get; private set; }

        public DwellingFiguresViewModel(BuildingViewModel buildingVM)
        {
            _buildingVM = buildingVM;
            // Stays null when no BuildingViewModel is given; the empty-building branch below
            // returns before anything else reads it.
            _buildingModel = buildingVM?.Model;

            AssignedColonists = new ObservableCollection<ColonistViewModel>();
            Slots = new ObservableCollection<DwellingBuildingSlotViewModel>();

            // Handle empty buildings
            if (_buildingVM == null || _buildingVM.Type == BuildingType.Empty)
            {
                // With Capacity 0, TryAssignColonist later returns false at its first check,
                // before the missing building model is used.
                InitializeEmptyBuildingProperties();
                InitializeSlots();
                return;
            }

            ImagePath = GetImagePathByBuildingLevel(_buildingModel.Level);
            // Loading the bitmap here gives the real pixel size that the slot bounds are computed
            // from, so InitializeSlots has to run after these assignments.
            var wh = new BitmapImage(new Uri(ImagePath));
            IconWidth = wh.PixelWidth;
            IconHeight = wh.PixelHeight;
            Capacity = (int)_buildingModel.Level;

            // AssignedColonists is still empty at this point, so slot sizes come from the default
            // colonist icon rather than from a worker's own icon.
            InitializeSlots();

            // Populate assigned colonists
            if (_buildingModel != null && _buildingModel.Workers != null)
            {
                foreach (var c in _buildingModel.Workers)
                {
                    AssignedColonists.Add(new ColonistViewModel(c));
                }
            }

            // The slots were built while the list was empty, so this call is what places the
            // workers just added.
            AssignWorkersToSlots();
        }

        private void InitializeEmptyBuildingProperties()
        {
            ImagePath = "pack://application:,,,/Images/Dwellings/emptyMfg.png";
            var wh = new BitmapImage(new Uri(ImagePath));
            IconWidth = wh.PixelWidth;
            IconHeight = wh.PixelHeight;
            Capacity = 0; // Empty buildings have no worker capacity
        }

        private string GetImagePathByBuildingLevel(BuildingLevel level)
        {
            switch (level)
            {
                case BuildingLevel.Factory:
                    return "pack://application:,,,/Images/Dwellings/factory.png";
                case BuildingLevel.Shop:
                    return "pack://application:,,,/Images/Dwellings/shop.png";
                case BuildingLevel.Home:
                    return "pack://application:,,,/Images/Dwellings/home.png";
                default:
                    return "pack://application:,,,/Images/Dwellings/emptyMfg.png";
            }
        }

        private void InitializeSlots()
        {
            var newSlots = new ObservableCollection<DwellingBuildingSlotViewModel>();

            var (colW, colH) = GetColonistImageSize(AssignedColonists.Count > 0 ? AssignedColonists[0].IconPath : "pack://application:,,,/Images/Dwellings/colGeneral.png");
            double cw = colW, ch = colH;

            // A missing building model gives level 0, which matches no layout case, so every slot
            // gets an empty rectangle.
            int level = _buildingModel?.Level == null ? 0 : (int)_buildingModel.Level;

            // Three slots are created whatever the level; slots the level does not lay out receive
            // a zero rectangle at the origin. Example: level 1 yields one positioned slot and two
            // zero-size ones.
            for (int slotIndex = 0; slotIndex < 3; slotIndex++)
            {
                var bounds = DwellingSlotLayout.GetSlotBounds(level, slotIndex, IconWidth, IconHeight, cw, ch);
                var kind = _buildingModel?.Type ?? BuildingType.Empty;
                newSlots.Add(new DwellingBuildingSlotViewModel(kind, slotIndex, bounds));
            }

            // Map occupants
            for (int i = 0; i < AssignedColonists.Count && i < newSlots.Count; i++)
            {
                newSlots[i].Occupant = AssignedColonists[i];
            }

            // A new collection replaces the old one instead of being filled in place, so the
            // explicit notification is what lets bound views pick up the new instance.
            Slots = newSlots;
            OnPropertyChanged(nameof(Slots));
        }

        public static (double width, double height) GetColonistImageSize(string iconPath)
        {
            // CacheOption OnLoad makes EndInit load the image fully, so PixelWidth and PixelHeight
            // are ready on return; the path must be an absolute URI such as a pack URI.
            var wh = new BitmapImage();
            wh.BeginInit();
            wh.UriSource = new Uri(iconPath, UriKind.Absolute);
            wh.CacheOption = BitmapCacheOption.OnLoad;
            wh.EndInit();
            return (wh.PixelWidth, wh.PixelHeight);
        }

        /// <summary>
        /// Clears every slot and refills them from AssignedColonists by index, so removing a
        /// colonist shifts later ones down: with A, B and C in slots 0 to 2, removing B leaves A in
        /// 0, C in 1 and slot 2 empty. Colonists past the third get no slot.
        /// </summary>
        private void AssignWorkersToSlots()
        {
            // Clear existing occupants
            foreach (var slot in Slots)
                slot.Occupant = null;

            // Assign current assigned colonists
            int index = 0;
            foreach (var colonist in AssignedColonists)
            {
                if (index < Slots.Count)
                {
                    Slots[index].Occupant = colonist;
                }
                index++;
            }

            // Notify UI to rebind
            NotifyAll();
        }

        public bool TryAssignColonist(ColonistViewModel colonist)
        {
            // Capacity is checked before the model is asked, and the colonist joins
            // AssignedColonists only after the model accepts it, keeping the view list in step
            // with the model's workers.
            if (AssignedColonists.Count >= Capacity)
                return false;

            if (!_buildingModel.TryAssignWorker(colonist.Model))
                return false;

            AssignedColonists.Add(colonist);
            AssignWorkersToSlots();
            return true;
        }

        public void RemoveColonist(ColonistViewModel colonist)
        {
            // The model is updated first; the view list and then slot occupancy are rebuilt from
            // it.
            _buildingModel.RemoveWorker(colonist.Model);
            AssignedColonists.Remove(colonist);
            AssignWorkersToSlots();
        }

        private void NotifyAll()
        {
            OnPropertyChanged(nameof(AssignedColonists));
            OnPropertyChanged(nameof(Slots));
            OnPropertyChanged(nameof(ImagePath));
        }
    }

    /// <summary>
    /// Slot positions are fractions of the building image size, and the slot size is the colonist
    /// icon size. Example: a 200 by 100 image at level 2, slot 1, gives a rectangle at (120, 55). A
    /// level outside 1 to 3, or a slot index the level does not lay out, falls through to an empty
    /// rectangle at the origin.
    /// </summary>
    public static class DwellingSlotLayout
    {
        // Given building level and slot index returns the slot bounds relative to the building image.

        public static Rect GetSlotBounds(int level, int slotIndex, double iconWidth, double iconHeight, double cw, double ch)
        {
            switch (level)
            {
                case 1:
                    if (slotIndex == 0) return new Rect(iconWidth * 0.45, iconHeight * 0.55, cw, ch);
                    break;
                case 2:
                    if (slotIndex == 0) return new Rect(iconWidth * 0.30, iconHeight * 0.55, cw, ch);
                    if (slotIndex == 1) return new Rect(iconWidth * 0.60, iconHeight * 0.55, cw, ch);
                    break;
                case 3:
                    if (slotIndex == 0) return new Rect(iconWidth * 0.30, iconHeight * 0.55, cw, ch);
                    if (slotIndex == 1) return new Rect(iconWidth * 0.60, iconHeight * 0.55, cw, ch);
                    if (slotIndex == 2) return new Rect(iconWidth * 0.45, iconHeight * 0.40, cw, ch);
                    break;
            }
            // Default fallback
            return new Rect(0, 0, 0, 0);
        }
    }
}
