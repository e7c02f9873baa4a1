/*
 * Defines the editable inputs of a louvred window: preset width, height and sill height, a
 * front-back flip button, and a fire rating chosen by name. Requesting the options fetches the
 * rating list from the server and caches it in a private field. FireRating resolves the chosen
 * name against that cache, so the fetch must run first. Copy passes the chosen name to another
 * louvred window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Sketch.Application.Contracts.Properties;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Newtonsoft.Json.Converters;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs
{
    [System.Serializable]
    public class LouversWindowInputDTO : WindowBaseInputDTO
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.LouversWindow;
        public override string DisplayName => "百叶窗";
        public override Discipline Discipline => Discipline.Architecture;

        /// <summary>
        /// 宽度
        /// </summary>
        [Field(Label = "宽度", AllowInput = true, ReadOnly = false, DefaultValue = 1200,
            Options = new object[] { 600, 900, 1000, 1200, 1500, 1800, 2100, 2400 },
            PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public override int Width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        [Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 1200,
            Options = new object[] { 600, 900, 1000, 1200, 1500, 1800, 2100, 2400 },
            PropertyWindowGroup = PropertyWindowGroup.Basic)]
        public override int Height { get; set; }
        /// <summary>
        /// 窗台高度
        /// </summary>
        [Field(Label = "窗台高度", AllowInput = true, ReadOnly = false, DefaultValue = 900,
            Options = new object[] { 0, 800, 900, 1000, 1200, 1500, 1800 },
            PropertyWindowGroup = PropertyWindowGroup.Basic, OnChangedMethod = "BottomHeightChange")]
        public override int BottomHeight { get; set; }


        /// <summary>
        /// BindMethodName names ReverseFrontAndBack as a string, so renaming the method means
        /// updating this value too.
        /// </summary>
        public Peldatro.Abstract.FieldButton ReverseButtonFrontAndBack { get; set; } = new Peldatro.Abstract.FieldButton()
        { ButtonName = "前后翻转", BindMethodName = "ReverseFrontAndBack", PropertyWindowGroup = PropertyWindowGroup.Basic, ButtonLabel = "前后翻转", SortNo = 15 };

        public void ReverseFrontAndBack()
        {
            // Plane is a struct, so it is copied out, rotated and written back. Rotating the
            // property's value directly would change only a temporary copy.
            var p = this.Plane;
            // A half turn about Z reverses the horizontal axes, so an X axis of (1,0,0) becomes
            // (-1,0,0).
            p.Rotate(Math.PI, Vector3d.ZAxis);
            this.Plane = p;
            // Marks ApplyRange with the current-instance label after the flip.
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
            // Each call issues a fresh GET and replaces the cache that FireRating reads.
            FireRatings = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/fireratingtype/enumoptionsgetlist");
            // Returns null when the response is null.
            return FireRatings?.Select(x => x.Name).ToArray();
        }
        #endregion


        /// <summary>
        /// Returns None until the options have been fetched or when the name is not in the
        /// list.
        /// </summary>
        public override FireRatingType FireRating
        {
            get
            {
                FireRatingType fireRatingType = FireRatingType.None;
                // Takes the first entry whose name equals FireRatingTypeName exactly; a null name
                // matches only an entry whose name is null.
                var fireRating = FireRatings?.FirstOrDefault(m => m.Name == FireRatingTypeName);
                if (fireRating != null)
                {
                    // Casts the entry's Value straight to the enum, so a Value of 2 becomes
                    // (FireRatingType)2.
                    fireRatingType = (FireRatingType)fireRating.Value;
                }
                return fireRatingType;
            }
        }

        #endregion

        public override byte[] Icon => Resources.Window;

        public override void Copy(SketchBaseInputDto sketch)
        {
            // Base state is copied first, then the fire rating name, and the name only when the
            // target is also a louvred window.
            base.Copy(sketch);
            // The cached option list is not copied, so the target's FireRating stays None until it
            // fetches its own list.
            if (sketch is LouversWindowInputDTO windowSketch)
            {
                //防火等级
                windowSketch.FireRatingTypeName = FireRatingTypeName;
            }
        }
    }
}
