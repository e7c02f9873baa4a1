namespace Peldatro.Geometry.Material
{
    /// <summary>
    /// 饰面材质类型
    /// 主要用于自动赋予黑白度
    /// </summary>
    public enum CladdingMaterialType { 
        /// <summary>
        /// 上侧
        /// </summary>
        CeilingMaterial, 
        /// <summary>
        /// 侧面
        /// </summary>
        WallCladdingMaterial,
        /// <summary>
        /// 下侧
        /// </summary>
        FlooringMaterial 
    }
}
