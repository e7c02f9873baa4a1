using System.Collections.Generic;
using Peldatro.Plugin.Common;

namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// The trees of the navigation panel's sketch and solid tabs, as the workspace looks them up.
    /// </summary>
    public static class NavigationTrees
    {
        /// <summary>
        /// SketchObjectTree's menu under its root (the grid, "建筑", "结构"), every node selected.
        /// </summary>
        public static List<MenuItem> SketchNodes()
        {
            var nodes = SketchObjectTree.GetMenu().Children;
            Select(nodes, true);
            return nodes;
        }

        public static void Select(IEnumerable<MenuItem> nodes, bool selected)
        {
            foreach (var node in nodes)
            {
                node.IsSelected = selected;
                Select(node.Children, selected);
            }
        }

        public static void Select(IEnumerable<Node> nodes, bool selected)
        {
            foreach (var node in nodes)
            {
                node.IsSelected = selected;
                Select(node.Nodes, selected);
            }
        }

        /// <summary>
        /// The solid kinds: the three groups the workspace reads, the claddings and the facade under
        /// "建筑表皮", and the rails, shown simply, under "附属构件".
        /// </summary>
        public static List<Node> SolidTypeNodes()
        {
            return new List<Node>
            {
                new Node { NodeName = "土建骨架" },
                new Node
                {
                    NodeName = "建筑表皮",
                    Nodes =
                    {
                        new Node { NodeName = "内装饰", EnglishName = "InnerCladding" },
                        new Node { NodeName = "外围装饰", EnglishName = "OuterCladding" },
                        new Node { NodeName = "外立面", EnglishName = "Facade" }
                    }
                },
                new Node { NodeName = "附属构件", Nodes = { new Node { NodeName = "栏杆", EnglishName = "Rails" } } }
            };
        }
    }
}
