/*
 * Lets the user move colonists by drag and drop. A mouse move on a job tile, building slot or
 * labor-pool entry starts a drag carrying that colonist, and drag-over asks ColonistDropHelper
 * whether the hovered target accepts it. A drop hands the panel's MoveColonistCommand a request
 * built from the colonist, the tile it came from and the target.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ColonizationGame.ViewModels.Common;
using ColonizationGame.ViewModels.Panels.DwellingPanel;

namespace ColonizationGame.Views.Panels.DwellingPanel
{
    /// <summary>
    /// The dwelling panel. Colonists are dragged under the data key "ColonistVM" from job tiles,
    /// building slots and the labor pool, and dropped on job tiles and buildings.
    /// </summary>
    public partial class DwellingPanelView : UserControl
    {
        private const string ColonistFormat = "ColonistVM";

        public DwellingPanelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every mouse move, but only a held left button starts a drag; an empty job tile
        /// or slot yields no colonist, so nothing is dragged.
        /// </summary>
        private void OnColonistMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;

            var element = (FrameworkElement)sender;
            var colonist = element.DataContext switch
            {
                ColonistViewModel c => c,
                JobTileViewModel tile => tile.Colonist,
                DwellingBuildingSlotViewModel slot => slot.Occupant,
                _ => null
            };
            if (colonist == null) return;

            DragDrop.DoDragDrop(element, new DataObject(ColonistFormat, colonist), DragDropEffects.Move);
        }

        private void OnTargetDragOver(object sender, DragEventArgs e)
        {
            var target = (IColonistDropTarget)((FrameworkElement)sender).DataContext;
            ColonistDropHelper.ApplyEffects(e, ColonistDropHelper.Validate(target, ColonistDropHelper.GetColonist(e)));
        }

        private void OnTargetDrop(object sender, DragEventArgs e)
        {
            var target = (IColonistDropTarget)((FrameworkElement)sender).DataContext;
            var colonist = ColonistDropHelper.GetColonist(e);
            // Checks again on drop so that a target that does not accept the colonist leaves
            // everything as it was.
            if (!ColonistDropHelper.Validate(target, colonist)) return;

            var panel = (DwellingDetailPanelViewModel)DataContext;
            panel.MoveColonistCommand.Execute(
                new MoveColonistRequest(colonist, panel.FindSourceTileForColonist(colonist), target));
            // Marks the drop as consumed so that enclosing elements do not act on it too.
            e.Handled = true;
        }
    }
}
