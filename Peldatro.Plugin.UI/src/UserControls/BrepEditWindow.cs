using System;
using System.Windows;
using Peldatro.Abstract;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The face-editing panel: shows the shape being edited; its commit button raises
    /// OnClickCommit.
    /// </summary>
    public class BrepEditWindow : FrameworkElement
    {
        public BrepEditWindow()
        {
            Instance = this;
        }

        public static BrepEditWindow Instance { get; private set; }

        public IShapeInput Shape { get; private set; }

        public void SetShape(IShapeInput shape) => Shape = shape;

        /// <summary>
        /// The commit button: true keeps the edit.
        /// </summary>
        public void Commit(bool keep) => OnClickCommit?.Invoke(keep);

        public static event Action<bool> OnClickCommit;
    }
}
