/*
 * Contract for panel view models: each exposes a read-only title string.
 */
namespace ColonizationGame.ViewModels.Panels.Common
{
    public interface IPanelViewModel
    {
        string Title { get; }
    }
}
