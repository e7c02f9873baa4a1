namespace Peldatro.Common.Language
{
    /// <summary>
    /// The texts of a wall opening's apply range (its 作用范围 options).
    /// </summary>
    public static class ApplyRangeDef
    {
        public const string 当前实例 = "当前实例";
    }
}
