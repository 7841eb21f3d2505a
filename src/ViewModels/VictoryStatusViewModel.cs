/*
 * Carries a title and a list of text lines for a victory status display; both properties are set
 * once in the constructor.
 */
using System.Collections.Generic;

namespace ColonizationGame.ViewModels
{
    public class VictoryStatusViewModel
    {
        public string TitleText { get; }
        public List<string> Lines { get; }

        public VictoryStatusViewModel(string title, List<string> lines)
        {
            TitleText = title;
            Lines = lines;
        }
    }
}
