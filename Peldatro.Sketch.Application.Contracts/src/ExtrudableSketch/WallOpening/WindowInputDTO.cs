/*
 * Defines the editable inputs of an ordinary window: preset width, height and sill height, a
 * button that flips the window front to back, and a fire rating picked by name. Asking for the
 * rating options performs an HTTP GET and keeps the list in a private field, which the FireRating
 * getter searches. That getter therefore sees only what the last fetch returned. Copy hands the
 * chosen rating name to another ordinary window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Peldatro.Sketch.Application.Contracts.Properties;
using Newtonsoft.Json.Converters;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Curve = Rhino.Geometry.Curve;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    /// <summary>
    /// 普通窗
    /// </summary>
    [System.Serializable]
    public class WindowInputDTO : WindowBaseInputDTO
    {  
        /// <summary>
        /// 宽度
        /// </summary>
        [Field(Label = "宽度", AllowInput = true, ReadOnly = false, DefaultValue = 1200,
            Options = new object[] {600, 900, 1000, 1200,1500,1800,2100, 2400 },
            PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public override int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        [Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 1200,
            Options = new object[] { 600, 900, 1000, 1200,1500,1800,2100 ,2400},
            PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public override int Height { get; set; }
        /// <summary>
        /// 窗台高度
        /// </summary>
        [Field(Label = "窗台高度", AllowInput = true, ReadOnly = false, DefaultValue = 900,
            Options = new object[] { 0, 800, 900, 1000, 1200,1500,1800 },
            PropertyWindowGroup = PropertyWindowGroup.Basic, OnChangedMethod = "BottomHeightChange")]
        public override int BottomHeight { get; set; }


        /// <summary>
        /// The button reaches ReverseFrontAndBack only through the name string in BindMethodName,
        /// so both must change together.
        /// </summary>
        public Peldatro.Abstract.FieldButton ReverseButtonFrontAndBack { get; set; } = new Peldatro.Abstract.FieldButton()
        { ButtonName = "前后翻转", BindMethodName = "ReverseFrontAndBack", PropertyWindowGroup = PropertyWindowGroup.Basic, ButtonLabel = "前后翻转", SortNo = 15 };

        public void ReverseFrontAndBack()
        {
            // Because Plane is a value type, the copy is rotated and assigned back; otherwise the
            // rotation would be lost on a temporary.
            var p = this.Plane;
            // Rotating by pi about Z flips the plane's X and Y directions, so a Y axis of (0,1,0)
            // turns into (0,-1,0).
            p.Rotate(Math.PI, Vector3d.ZAxis);
            this.Plane = p;
            // Sets the current-instance label on ApplyRange once the plane is flipped.
            ApplyRange = "当前实例";
        }

        #region other
        /// <summary>
        /// 防火等级
        /// </summary>
        [Field(Label = "防火等级", AllowInput = true, ReadOnly = false, GetOptionsName = "FireRatingTypeGetList",
            PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 11)]
        public string FireRatingTypeName { get; set; }
        /// <summary>
        /// 材质类型
        /// </summary>
        [Field(Label = "材质类型", AllowInput = true, ReadOnly = false, Options = new object[] { "待定", "钢制" },
            PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 12)]
        public override string MaterialName { get; set; }

        #region 枚举数据

        private List<EnumOptionsItemDto> FireRatings;
        public string[] FireRatingTypeGetList()
        {
            // Every call hits the server again and overwrites the cached list.
            FireRatings = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/fireratingtype/enumoptionsgetlist");
            // A null response gives a null array rather than an empty one.
            return FireRatings?.Select(x => x.Name).ToArray();
        }
        #endregion
     

        /// <summary>
        /// Resolves the chosen name against the cached server list; before the list is fetched, or
        /// when the name has no match, this yields None.
        /// </summary>
        public override FireRatingType FireRating
        {
            get
            {
                FireRatingType fireRatingType = FireRatingType.None;
                // Compares names exactly and case-sensitively; duplicate names resolve to the
                // earliest entry.
                var fireRating = FireRatings?.FirstOrDefault(m => m.Name == FireRatingTypeName);
                if (fireRating != null)
                {
                    // Casts a matching entry's Value directly to the enum, so a Value of 3 yields
                    // (FireRatingType)3.
                    fireRatingType = (FireRatingType)fireRating.Value;
                }
                return fireRatingType;
            }
        }

        #endregion

        public override PeldatroObjectType ObjectType => PeldatroObjectType.Window;
        public override Discipline Discipline => Discipline.Architecture;
        public override string DisplayName => "普通窗";

        /// <summary>
        /// Uses the same window icon resource as the louvred window.
        /// </summary>
        public override byte[] Icon => Resources.Window;

        public override void Copy(SketchBaseInputDto sketch)
        {
            // Copies base state before the rating name; other target types receive only the base
            // state.
            base.Copy(sketch);
            // Only the name is transferred, not the cached options, so the target resolves
            // FireRating to None until it loads them itself.
            if (sketch is WindowInputDTO windowSketch)
            {
                //防火等级
                windowSketch.FireRatingTypeName = FireRatingTypeName;
            }
        }
    }
}
