using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Plugin.Common
{
    internal class ObjectMenuItem
    {
        /// <summary>
        /// 父类的TypeName
        /// </summary>
        public string PTypeName { get; set; }
        public bool IsClassAbstract { get; set; }
        public string TypeName { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public bool IsShow { get; set; }
        public int OrderNo { get; set; }
        /// <summary>
        /// 主; 次; 构; 检
        /// </summary>
        public int ObjectType { get; set; }

        public List<ObjectMenuItem> Children { get; set; }

        public List<string> GetRelationalKeys( )
        {
            List<string> childKeys = new List<string>();
            if (this.IsClassAbstract == false)
                childKeys.Add(this.Key);
            AddChildKeys(childKeys, this);
            return childKeys;
        }
        void AddChildKeys(List<string> childKeys, ObjectMenuItem objectMenu)
        {
            foreach (var item in objectMenu.Children)
            {
                childKeys.Add(item.Key);
                AddChildKeys(childKeys, item);
            }
        }
    }


    public class MenuItem
    {
        public string TypeName { get; set; }
        public string Name { get; set; }

        public string Key { get; set; }
        public List<string> RelationalKeys { get; internal set; }

        public List<MenuItem> Children { get; set; }

        public bool IsSelected { get; set; }

        public bool IsNodeExpanded { get; set; }

        internal void SetRelationalKeys()
        {
            RelationalKeys = new List<string>();
            foreach (var item in Children)
            {
                RelationalKeys.AddRange(item.RelationalKeys);
            }
        }

        /// <summary>
        /// 克隆本身对象
        /// </summary>
        /// <returns></returns>
        public MenuItem Clone()
        {
            return new MenuItem()
            {
                Key = Key,
                IsNodeExpanded = IsNodeExpanded,
                IsSelected = IsSelected,
                Name = Name,
                Children = Children.Select(x => x.Clone()).ToList()
            };
        }
    }
}
