using System;
using System.Collections.Generic;
using Peldatro.Plugin.UI.ViewModel;

namespace Peldatro.Plugin.Graphics.Interfaces
{
    /// <summary>
    /// A render object with a floating menu: its entries and their handlers, for the input set.
    /// </summary>
    public interface IMenu
    {
        Dictionary<MenuView, Action> MenuHandlerMap { get; }

        IShapeInput Input { get; set; }
    }
}
