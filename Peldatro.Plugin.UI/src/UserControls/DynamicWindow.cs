/*
 * Shows a tool window of buttons built from a map of menu entries to handlers, and keeps the input
 * they act on in Input; SetMenu can be called again to replace both the buttons and the input.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Peldatro.Abstract;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The floating menu beside a selected object: a button for each entry of its menu, which runs
    /// the entry's handler.
    /// </summary>
    public class DynamicWindow : Window
    {
        private readonly StackPanel _buttons = new StackPanel();

        public DynamicWindow(Dictionary<MenuView, Action> menuHandlerMap, SketchBaseInputDto input)
        {
            WindowStyle = WindowStyle.ToolWindow;
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = _buttons;
            SetMenu(menuHandlerMap, input);
        }

        public SketchBaseInputDto Input { get; private set; }

        public void SetMenu(Dictionary<MenuView, Action> menuHandlerMap, SketchBaseInputDto input)
        {
            Input = input;
            // Clearing first makes a second call replace the buttons rather than add to them.
            _buttons.Children.Clear();
            foreach (var entry in menuHandlerMap)
            {
                // The button shows DisplayName and carries EnglishName as its Tag.
                var button = new Button { Content = entry.Key.DisplayName, Tag = entry.Key.EnglishName };
                var handler = entry.Value;
                // A null handler gives a button that does nothing when clicked.
                button.Click += (s, e) => handler?.Invoke();
                _buttons.Children.Add(button);
            }
        }

        /// <summary>
        /// Copies the selected object to other floors.
        /// </summary>
        public static void CopyToFloors(IEnumerable<FloorData> destinationFloors) => OnCopyToFloors?.Invoke(destinationFloors);

        /// <summary>
        /// Static, so a handler attached once hears CopyToFloors whichever window raises it.
        /// </summary>
        public static event Action<IEnumerable<FloorData>> OnCopyToFloors;
    }
}
