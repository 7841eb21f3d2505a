/*
 * Contract through which a target answers whether it can accept a given colonist view model.
 */
using System.Windows;
using ColonizationGame.Models.Core;
using ColonizationGame.Models.Dwellings;
using ColonizationGame.ViewModels.Common;

namespace ColonizationGame.ViewModels.Panels.DwellingPanel
{
    public interface IColonistDropTarget
    {
        bool CanAcceptColonist(ColonistViewModel colonist);
    }
}
