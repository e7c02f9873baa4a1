/*
 * Grid field attribute with a row prefix and a flag for user row changes. Its IsUpdateInput hides
 * the base property, so it defaults to false where the base defaults to true.
 */
using Peldatro.Abstract.Enum;

namespace Peldatro.Abstract
{
    public class PropertyWindowGridAttribute: FieldBaseAttribute
    {
        //是否允许更新Input
        public bool IsUpdateInput { get; set; }
        //用于格式化 设备a
        public string RowPrefix { get; set; }
        //用户可以修改行
        public bool IsUserChangeRow { get; set; }
    }
}
