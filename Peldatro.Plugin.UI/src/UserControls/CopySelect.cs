/*
 * Asks whether a source is copied or mirrored through a small window with two buttons. A click
 * closes the window and then raises OnCopy or OnMirror. Handlers must therefore be attached before
 * the user clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// Asks how a source is to be placed: copied or mirrored.
    /// </summary>
    public class CopySelect : Window
    {
        public CopySelect()
        {
            Title = "复制";
            SizeToContent = SizeToContent.WidthAndHeight;
            var copy = new Button { Content = "复制" };
            var mirror = new Button { Content = "镜像" };
            copy.Click += (s, e) => Choose(false);
            mirror.Click += (s, e) => Choose(true);
            Content = new StackPanel { Orientation = Orientation.Horizontal, Children = { copy, mirror } };
        }

        /// <summary>
        /// Close runs first, so a handler runs after the window is gone. Calling this directly has
        /// the same effect as clicking.
        /// </summary>
        public void Choose(bool mirror)
        {
            Close();
            (mirror ? OnMirror : OnCopy)?.Invoke();
        }

        public event Action OnCopy;

        public event Action OnMirror;
    }
}
