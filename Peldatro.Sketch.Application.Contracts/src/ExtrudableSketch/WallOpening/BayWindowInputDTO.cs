/*
 * Input DTO for a bay window opening. Its property-window fields offer preset sizes for the window
 * and its slab. FireRatingTypeGetList fetches the fire rating options from the server and caches
 * the list that the FireRating getter resolves names against. The object also holds the connected
 * wall on each side and the ids of the top slab, bottom slab, beam, lintel and accessory slab tied
 * to it. Copy extends the base copy with the bay-window values.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Sketch.Application.Contracts.Properties;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Peldatro.Common;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    /// <summary>
    /// 凸窗输入参数
    /// </summary>
    [Serializable]
    public class BayWindowInputDTO : WindowBaseInputDTO
    {
        /// <summary>
        /// 对应的项目模块枚举
        /// </summary>
        public override PeldatroObjectType ObjectType => PeldatroObjectType.BayWindow;

        /// <inheritdoc/>
        public override Discipline Discipline => Discipline.Architecture;

        /// <inheritdoc/>
        public override string DisplayName => "凸窗";

        /// <summary>
        /// AllowInput permits typed widths besides the 1200–3600 presets in steps of 300. The
        /// default of 1800 is given as an int, while the wall DTOs give defaults as strings.
        /// </summary>
        [Field(Label = "宽度", AllowInput = true, ReadOnly = false, DefaultValue = 1800, Options = new object[] { 1200, 1500, 1800, 2100,  2400,  2700, 3000, 3300, 3600 }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 5)]
        public override int Width { get; set; }
        [Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 1800, Options = new object[] { 1500, 1600, 1700, 1800 }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 6, OnChangedMethod = "HeightChanged")]
        public override int Height { get; set; }
        [Field(Label = "离地高度", AllowInput = true, DefaultValue = 450, Options = new object[] { 300, 450, 500, 600 }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 9, OnChangedMethod = "BottomHeightChange")]
        public override int BottomHeight { get; set; }

        /// <summary>
        /// Slab width and end extension have preset lists but accept typed values. Copy carries
        /// both values over to another bay window.
        /// </summary>
        [Field(Label = "凸窗板宽度", AllowInput = true, ReadOnly = false, DefaultValue = 600, Options = new object[] { 500, 550, 600, 650, 700}, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 20)]
        public int SlabWidth { get; set; }
        [Field(Label = "两端延伸", AllowInput = true, ReadOnly = false, DefaultValue = 100, Options = new object[] { 100, 120, 150 }, PropertyWindowGroup = PropertyWindowGroup.Basic, SortNo = 21)]
        public int EndsExtension { get; set; }
        /// <summary>
        /// FrameWidth has no Field attribute. It stays 40 unless set in code or copied from another
        /// bay window by Copy.
        /// </summary>
        public int FrameWidth { get; set; } = 40;

        /// <summary>
        /// 凸窗轮廓线
        /// </summary>
        public Curve SlabContour { get; set; }

        /// <summary>
        /// The options come from FireRatingTypeGetList. The chosen name is stored as text, and the
        /// FireRating getter maps it to the enum.
        /// </summary>
        [Field(Label = "防火等级", AllowInput = true, ReadOnly = false, GetOptionsName = "FireRatingTypeGetList", PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 11)]
        public string FireRatingTypeName { get; set; }

        /// <summary>
        /// Filled only by FireRatingTypeGetList; while it is null, FireRating resolves to -1.
        /// </summary>
        List<EnumOptionsItemDto> FireRatings;

        /// <summary>
        /// 防火等级
        /// </summary>
        public override FireRatingType FireRating
        {
            get
            {
                // The value -1 is returned when the list hasn't been fetched or no item has the
                // stored name. For example, a list item named "A" with value 2 and
                // FireRatingTypeName "A" give (FireRatingType)2.
                FireRatingType fireRating = (FireRatingType)(-1);
                EnumOptionsItemDto fireRatingItem = FireRatings?.FirstOrDefault(m => m.Name == FireRatingTypeName);
                if (fireRatingItem != null)
                {
                    fireRating = (FireRatingType)fireRatingItem.Value;
                }
                return fireRating;
            }
        }

        [Field(Label = "材质类型", AllowInput = true, ReadOnly = false, Options = new object[] { "待定", "钢制", }, PropertyWindowGroup = PropertyWindowGroup.Other, SortNo = 12)]
        public override string MaterialName { get; set; }

        /// <summary>
        /// 防火等级下拉选单
        /// </summary>
        /// <returns></returns>
        public string[] FireRatingTypeGetList()
        {
            // Each call fetches the list again and replaces the cache, so FireRating follows the
            // latest list. A null reply leaves both the cache and the returned array null.
            FireRatings = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/fireratingtype/enumoptionsgetlist");
            return FireRatings?.Select(x => x.Name).ToArray();
        }

        /// <summary>
        /// 左侧相连结构
        /// </summary>
        public WallBaseInputDto LeftWall { get; set; }
        /// <summary>
        /// 右侧相连结构
        /// </summary>
        public WallBaseInputDto RightWall { get; set; }
        /// <summary>
        /// 墙体，梁，板总长度
        /// </summary>
        public int WallLength { get; set; }
        /// <summary>
        /// 对应顶板实体Id
        /// </summary>
        public long TopSlabId { get; set; }

        /// <summary>
        /// 对应底板实体Id
        /// </summary>
        public long BottomSlabId { get; set; }
        /// <summary>
        /// 对应梁实体Id
        /// </summary>
        public long BeamId { get; set; }
        /// <inheritdoc/>
        public override long LintelId { get; set; }
        /// <inheritdoc/>
        public override long AccessorySlabId { get; set; }
        /// <summary>
        /// 高度变化
        /// </summary>
        public void HeightChanged()
        {
        }

        /// <inheritdoc/>
        public override byte[] Icon => Resources.BayWindow;

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="sketch"></param>
        public override void Copy(SketchBaseInputDto sketch)
        {
            // base.Copy runs first, then the bay-window values are written onto the target. A
            // target that isn't a BayWindowInputDTO gets only the base copy.
            base.Copy(sketch);
            BayWindowInputDTO newSketch = sketch as BayWindowInputDTO;
            if (newSketch!=null)
            {
                newSketch.SlabWidth = SlabWidth;
                newSketch.EndsExtension = EndsExtension;
                // The contour is cloned rather than assigned; a null contour stays null.
                newSketch.SlabContour = SlabContour?.DeepClone();
                newSketch.FrameWidth = FrameWidth;
                // Only the name is copied, not the FireRatings cache, so the target's FireRating
                // reads -1 until its own option list is fetched.
                newSketch.FireRatingTypeName = FireRatingTypeName;
            }
        }
    }
}
