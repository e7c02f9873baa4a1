/*
 * Building categories numbered from 1 in declaration order, so the last one is 8.
 */
namespace Peldatro.Shared.Enum
{
    /// <summary>
    /// 建筑类别
    /// </summary>
    public enum BuildingCategories
    {
        集合住宅 = 1,
        独立住宅,
        公寓,
        社区商业,
        购物中心,
        医院,
        酒店,
        幼儿园
    }
}
