/*
 * Builds a window that lists each drawing of one subset of a sheet set beside a combo box of that
 * subset's sheets, with the drawing's current sheet preselected. On confirm, the drawings whose
 * chosen sheet differs from their own are grouped by target sheet, and one PUT request per sheet
 * moves them to that sheet's (0, 0) corner. An HTTP failure is shown in a message box. The whole
 * content is built in InitData, so it must run before the window is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using Peldatro.Common;
using Peldatro.Documentation.Application.Contracts.DTOs;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The dialog that lays drawings out on the sheets of a sheet subset: a sheet list for each
    /// drawing; confirming moves each drawing put on another sheet to that sheet's corner.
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
            SizeToContent = SizeToContent.WidthAndHeight;
            // SubSets is indexed directly with no range check, so subSetIndex must point at an
            // existing subset.
            var subSet = sheetSet.SubSets[subSetIndex];
            var sheets = subSet.Sheets ?? new List<SheetDTO>();
            var rows = (subSet.Drawings ?? new List<DrawingDTO>()).Select(d =>
            {
                var sheet = new ComboBox { MinWidth = 160 };
                // Tag carries the sheet's id, which is read back on confirm. If no sheet matches
                // the drawing's SheetId, nothing is selected, and that row is skipped on confirm
                // until the user picks a sheet.
                sheets.ForEach(s => sheet.Items.Add(new ComboBoxItem { Content = s.Name, Tag = s.Id, IsSelected = s.Id == d.SheetId }));
                return (drawing: d, sheet);
            }).ToList();
            var list = Dialogs.Stack(rows.Select(r => Dialogs.Stack(new UIElement[] { new TextBlock { Text = r.drawing.Name, Width = 160 }, r.sheet }, Orientation.Horizontal)));
            Content = Dialogs.WithButtons(this, list, async () =>
            {
                // For example, if drawings A and B move to sheet 2 and C moves to sheet 3, this
                // gives two requests: sheet 2 with A and B, then sheet 3 with C. Unchanged rows
                // are left out.
                var moves = rows.Where(r => r.sheet.SelectedItem is ComboBoxItem item && (long)item.Tag != r.drawing.SheetId)
                    .GroupBy(r => (long)((ComboBoxItem)r.sheet.SelectedItem).Tag)
                    .Select(g => new MoveDrawingsReqDTO { SheetId = g.Key, DrawingMoves = g.Select(r => new DrawingMoveDTO { Id = r.drawing.Id, CoordinateInSheet = new Rhino.Geometry.Point2d(0, 0) }).ToList() })
                    .ToList();
                try
                {
                    foreach (var move in moves)
                    {
                        // Requests are awaited one after another. Because the catch is outside the
                        // loop, a failed request stops the ones after it, and earlier moves stay
                        // sent.
                        await PeldatroClientCommunication.HttpPutAsync("/documentation/sheetset/movedrawings", move);
                    }
                }
                catch (HttpRequestException e)
                {
                    // Only HttpRequestException is caught here.
                    MessageBox.Show(e.Message);
                }
            });
        }
    }
}
