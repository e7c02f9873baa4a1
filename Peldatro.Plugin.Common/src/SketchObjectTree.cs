using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Grid;

namespace Peldatro.Plugin.Common
{
    public static class SketchObjectTree
    {
        /// <summary>
        /// 所有对象
        /// </summary>
        internal static readonly List<ObjectMenuItem> ObjectMenues = new List<ObjectMenuItem>();

        private static readonly MenuItem m_rootMenu = new MenuItem()
        {
            Name = "草图对象",
            Key = "All",
            Children = new List<MenuItem>()
        };

        public static void InitTree()
        {
            ObjectMenues.Clear();
            m_rootMenu.Children.Clear();
            var assembly = Assembly.GetAssembly(typeof(SketchBaseInputDto));
            int objectType;
            foreach (var t in assembly.GetTypes())
            {
                if (t.IsClass != true || t.GetInterface(typeof(IShapeInput).ToString()) == null)
                {
                    continue;
                }

                if (t.GetCustomAttribute(typeof(ObjectMenuAttribute)) is ObjectMenuAttribute objectMenu)
                {
                    ObjectMenues.Add(
                        new ObjectMenuItem()
                        {
                            PTypeName = objectMenu.PKey ?? t.BaseType?.Name,
                            IsClassAbstract = t.IsAbstract,
                            TypeName = t.Name,
                            Name = objectMenu.Name,
                            Key = objectMenu.Key,
                            IsShow = true,
                            OrderNo = objectMenu.OrderNo,
                            ObjectType = objectMenu.ObjectType
                        });
                    continue;
                }
                if (t.IsAbstract != true)
                {
                    var notMenu = t.GetCustomAttribute(typeof(NotMenuAttribute)) as NotMenuAttribute;
                    if (notMenu != null && notMenu.Ignore == true)
                    {
                        continue;
                    }

                    if (Activator.CreateInstance(t) is SketchBaseInputDto s)
                    {
                        objectType = 1;
                        if (s.Discipline == Discipline.Structure)
                        {
                            if (t.GetInterface(typeof(IAccessoryStructure).ToString()) != null)
                                objectType = 3;
                            else
                                objectType = 2;
                        }

                        ObjectMenues.Add(
                            new ObjectMenuItem()
                            {
                                PTypeName = t.BaseType?.Name,
                                IsClassAbstract = false,
                                TypeName = t.Name,
                                Name = s.DisplayName,
                                Key = s.ObjectType.ToString(),
                                ObjectType = objectType,
                                IsShow = (notMenu == null)
                            });

                    }
                }
                else
                {
                    ObjectMenues.Add(
                        new ObjectMenuItem()
                        {
                            PTypeName = t.BaseType?.Name,
                            IsClassAbstract = t.IsAbstract,
                            TypeName = t.Name,
                            Name = t.Name,
                            Key = t.Name,
                            IsShow = false
                        });
                }
            }
            var rootMenuItem = ObjectMenues.FirstOrDefault(m => m.TypeName == nameof(SketchBaseInputDto));
            if (rootMenuItem != null)
                AddChildren(rootMenuItem);

            #region 轴网

            var menu = new MenuItem()
            {
                TypeName = nameof(OrthogonalGridInputDTO),
                Name = "轴网",
                Key = nameof(OrthogonalGridInputDTO).Replace("InputDTO", ""),
                RelationalKeys = new List<string>()
                {
                    nameof(OrthogonalGridInputDTO).Replace("InputDTO", "")
                },
                Children = new List<MenuItem>()
            };
            m_rootMenu.Children.Add(menu);
            #endregion
            #region 建筑

            menu = new MenuItem()
            {
                TypeName = nameof(Discipline.Architecture),
                Name = "建筑",
                Key = "",
                Children = new List<MenuItem>()
            };
            AddChildMenues(menu, rootMenuItem, 1);
            menu.SetRelationalKeys();
            m_rootMenu.Children.Add(menu);
            #endregion

            #region 结构
            menu = new MenuItem()
            {
                TypeName = nameof(Discipline.Structure),
                Name = "结构",
                Key = "",
                Children = new List<MenuItem>()
            };
            m_rootMenu.Children.Add(menu);
            #region 主体结构
            var item = new MenuItem()
            {
                TypeName = "MainStructure",
                Name = "主体结构",
                Key = "",
                Children = new List<MenuItem>()

            };
            AddChildMenues(item, rootMenuItem, 2);
            item.SetRelationalKeys();
            menu.Children.Add(item);
            #endregion

            #region 构造结构
            item = new MenuItem()
            {
                TypeName = "AccessoryStructure",
                Name = "构造结构",
                Key = "",
                Children = new List<MenuItem>()

            };
            AddChildMenues(item, rootMenuItem, 3);
            item.SetRelationalKeys();
            menu.Children.Add(item);
            #endregion
            menu.SetRelationalKeys();
            #endregion
        }



        static void AddChildren(ObjectMenuItem objectMenu)
        {
            objectMenu.Children = new List<ObjectMenuItem>();
            var childMenus = ObjectMenues.Where(m => m.PTypeName == objectMenu.TypeName);
            foreach (var childMenu in childMenus)
            {
                objectMenu.Children.Add(childMenu);
                AddChildren(childMenu);
            }
        }


        static void AddChildMenues(MenuItem parentMenu, ObjectMenuItem objectMenu, int oType)
        {
            if (objectMenu == null) return;
            if (objectMenu.ObjectType != oType && objectMenu.ObjectType != 0)
                return;

            var menu = parentMenu;
            if (objectMenu.IsShow)
            {
                menu = new MenuItem()
                {
                    TypeName = objectMenu.TypeName,
                    Name = objectMenu.Name,
                    Key = objectMenu.Key,
                    RelationalKeys = objectMenu.GetRelationalKeys(),
                    Children = new List<MenuItem>()
                };
                parentMenu.Children.Add(menu);
            }
            if (objectMenu.Children == null) return;
            foreach (var item in objectMenu.Children.OrderBy(m => m.OrderNo))
            {
                AddChildMenues(menu, item, oType);
            }
        }


        public static MenuItem GetMenu()
        {
            return m_rootMenu;
        }
    }
}
