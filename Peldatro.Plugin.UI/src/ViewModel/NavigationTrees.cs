/*
 * Supplies the navigation panel's trees for the sketch and solid tabs. SketchNodes takes the
 * children of the sketch menu's root and marks them all selected. SolidTypeNodes builds a fixed
 * tree of solid kinds anew on each call. The two Select overloads walk a MenuItem tree or a Node
 * tree recursively and set IsSelected on every node.
 */
using System.Collections.Generic;
using Peldatro.Abstract.Enum;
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
            // The returned list is the root's own Children list, so Select marks those items
            // themselves rather than copies.
            var nodes = SketchObjectTree.GetMenu().Children;
            Select(nodes, true);
            return nodes;
        }

        /// <summary>
        /// Depth-first: each node is set before its children. Children is enumerated without a null
        /// check, so every node on the way down needs a non-null Children list, or the foreach
        /// throws.
        /// </summary>
        public static void Select(IEnumerable<MenuItem> nodes, bool selected)
        {
            foreach (var node in nodes)
            {
                node.IsSelected = selected;
                Select(node.Children, selected);
            }
        }

        /// <summary>
        /// Node.Nodes defaults to an empty list, so leaves end the recursion without a null check.
        /// </summary>
        public static void Select(IEnumerable<Node> nodes, bool selected)
        {
            foreach (var node in nodes)
            {
                node.IsSelected = selected;
                Select(node.Nodes, selected);
            }
        }

        /// <summary>
        /// The solid kinds: the three groups the workspace reads; under "土建骨架" the architecture,
        /// main and accessory structure, each with the solid kinds named for their layers (their
        /// object type), the two levels the workspace's IsVisible reads; the claddings and the
        /// facade under "建筑表皮", and the rails, shown simply, under "附属构件".
        /// </summary>
        public static List<Node> SolidTypeNodes()
        {
            // A new tree is built on every call, so changing the IsSelected or mode flags of one
            // result does not touch another. Node's defaults start every node selected and in
            // simple mode.
            return new List<Node>
            {
                new Node
                {
                    // Nodes = { ... } is a collection initializer, so it adds to the list Node
                    // already creates instead of replacing it. Group nodes like this one have no
                    // EnglishName; only the leaves carry one.
                    NodeName = "土建骨架",
                    Nodes =
                    {
                        new Node
                        {
                            // The leaves under this group and its two siblings take their
                            // EnglishName from nameof on PeldatroObjectType, so they follow a
                            // rename of the enum. The 建筑表皮 and 附属构件 leaves below use string
                            // literals that are not tied to the enum.
                            NodeName = "建筑",
                            Nodes =
                            {
                                new Node { NodeName = "墙", EnglishName = nameof(PeldatroObjectType.SolidWall) },
                                new Node { NodeName = "女儿墙", EnglishName = nameof(PeldatroObjectType.SolidParapet) },
                                new Node { NodeName = "门", EnglishName = nameof(PeldatroObjectType.SolidDoor) },
                                new Node { NodeName = "窗", EnglishName = nameof(PeldatroObjectType.SolidWindow) },
                                new Node { NodeName = "墙洞口", EnglishName = nameof(PeldatroObjectType.SolidWallOpening) },
                                new Node { NodeName = "门窗套", EnglishName = nameof(PeldatroObjectType.SolidOpeningFrame) },
                                new Node { NodeName = "房间", EnglishName = nameof(PeldatroObjectType.SolidRoom) },
                                new Node { NodeName = "楼层房间", EnglishName = nameof(PeldatroObjectType.SolidFloorRoom) },
                                new Node { NodeName = "结构休息板", EnglishName = nameof(PeldatroObjectType.SolidStructFlight) }
                            }
                        },
                        new Node
                        {
                            NodeName = "主体结构",
                            Nodes =
                            {
                                new Node { NodeName = "剪力墙", EnglishName = nameof(PeldatroObjectType.SolidShearWall) },
                                new Node { NodeName = "柱", EnglishName = nameof(PeldatroObjectType.SolidColumn) },
                                new Node { NodeName = "梁", EnglishName = nameof(PeldatroObjectType.SolidBeam) },
                                new Node { NodeName = "板", EnglishName = nameof(PeldatroObjectType.SolidSlab) }
                            }
                        },
                        new Node
                        {
                            NodeName = "构造结构",
                            Nodes =
                            {
                                new Node { NodeName = "附属梁", EnglishName = nameof(PeldatroObjectType.SolidAccessoryBeam) },
                                new Node { NodeName = "附属柱", EnglishName = nameof(PeldatroObjectType.SolidAccessoryColumn) },
                                new Node { NodeName = "附属板", EnglishName = nameof(PeldatroObjectType.SolidAccessorySlab) }
                            }
                        }
                    }
                },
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
