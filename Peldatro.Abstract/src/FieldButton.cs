/*
 * Serializable property window button: the method it binds, its group, its labels and its sort
 * position; IsUpdateInput starts true.
 */
using System;

namespace Peldatro.Abstract
{
    [Serializable]
    public class FieldButton:IField
    {
        public bool IsUpdateInput { get; set; } = true;
        //按钮绑定的方法名称
        public string BindMethodName { get; set; }
        //属性窗口分组类型
        public Enum.PropertyWindowGroup PropertyWindowGroup { get; set; }
        //按钮名称
        public string ButtonName { get; set; }
        public int SortNo { get; set; }
        //按钮名称
        public string ButtonLabel { get; set; }
        //分组名称
        public string GroupName { get; set ; }
        //分组的排序号
        public int GroupSortNo { get; set; }
    }
}
