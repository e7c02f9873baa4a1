using System.Collections.Generic;

namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// A node of the navigation panel's solid tree: a kind of object that can be shown or hidden,
    /// simply or in detail, with the kinds under it.
    /// </summary>
    public class Node
    {
        public string NodeName { get; set; }

        public string EnglishName { get; set; }

        public bool IsSelected { get; set; } = true;

        public bool IsSimpleMode { get; set; } = true;

        public bool IsDetailedMode { get; set; }

        public List<Node> Nodes { get; set; } = new List<Node>();
    }
}
