/*
 * Static helpers for drag-and-drop handlers. GetColonist returns the colonist view model stored
 * under the "ColonistVM" data format, or null if the drag carries none. Validate rejects a null
 * colonist and otherwise lets the target decide. ApplyEffects sets the move or no-drop effect.
 */
using ColonizationGame.ViewModels.Panels.DwellingPanel;
using System.Windows;

namespace ColonizationGame.ViewModels.Common
{
    public static class ColonistDropHelper
    {
        public static ColonistViewModel GetColonist(DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("ColonistVM"))
            {
                return null;
            }

            return (ColonistViewModel)e.Data.GetData("ColonistVM");
        }

        public static bool Validate(IColonistDropTarget target, ColonistViewModel colonist)
        {
            if (colonist == null)
            {
                return false;
            }

            return target.CanAcceptColonist(colonist);
        }

        public static void ApplyEffects(DragEventArgs e, bool isValid)
        {
            e.Effects = isValid ? DragDropEffects.Move : DragDropEffects.None;
            // Marking the event handled keeps other routed-event handlers from treating the same
            // drag again.
            e.Handled = true;
        }
    }
}
