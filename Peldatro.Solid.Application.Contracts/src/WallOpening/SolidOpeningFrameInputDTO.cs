namespace Peldatro.Solid.Application.Contracts.Dtos.WallOpening
{
    using Peldatro.Abstract.Enum;
    using Rhino.Geometry;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Frame input from which openings are cut; it keeps both the uncut body and the body after
    /// cutting. SideOpenIndexes and SlideOpenIndexes stay null until set.
    /// </summary>
    [Serializable]//用于可拖动构件的撤回功能
    public class SolidOpeningFrameInputDTO : SolidBaseInputDto
    {
        /// <summary>
        /// 是否是新建的
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// 构造该框的实体类型
        /// </summary>
        public PeldatroObjectType RefObjectType { get; set; }

        /// <summary>
        /// 未切割的外轮廓
        /// </summary>
        public Brep OriginalBody { get; set; }

        /// <summary>
        /// 被门窗切割后的外轮廓
        /// </summary>
        public Brep SplitBody { get; set; }

        /// <summary>
        /// 门窗框宽度
        /// </summary>
        public int FrameWidth { get; set; }

        /// <summary>
        /// 平开窗开启点(从左下角第一个窗开启点开始，逆时针)
        /// </summary>
        public List<int> SideOpenIndexes { get; set; }

        /// <summary>
        /// 推拉窗开启点(仅有两个窗，左下角和右上角的窗)
        /// </summary>
        public List<int> SlideOpenIndexes { get; set; }
    }
}
