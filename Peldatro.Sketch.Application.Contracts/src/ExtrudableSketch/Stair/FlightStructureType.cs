namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Stair
{
    /// <summary>
    /// 梯段结构形式
    /// </summary>
    public enum FlightStructureType
    {
        /// <summary>
        /// ATc型梯板
        /// </summary>
        ATcSlab,
        /// <summary>
        /// ATb型梯板，滑动支座支承
        /// </summary>
        ATbSlidingSupportSlab,
        /// <summary>
        /// ATa型梯板，滑动支座支承
        /// </summary>
        ATaSlidingSupportSlab,
        /// <summary>
        /// 边梁
        /// </summary>
        SideBeam,
        /// <summary>
        /// 中梁
        /// </summary>
        CenterBeam,
    }
}
