using System.Windows;
using Peldatro.Documentation.Application.Contracts.DTOs;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The dialog that lays drawings out on the sheets of a sheet subset.
    /// </summary>
    public class LayoutDrawing : Window
    {
        public SheetSetDTO SheetSet { get; private set; }

        public int SubSetIndex { get; private set; }

        public void InitData(SheetSetDTO sheetSet, int subSetIndex)
        {
            SheetSet = sheetSet;
            SubSetIndex = subSetIndex;
            Title = "布图";
        }
    }
}
