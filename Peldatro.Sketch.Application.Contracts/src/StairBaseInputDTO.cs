/*
 * Shared input for stair shapes: the calculation plane, widths and tread sizes, the link to the
 * upper typical floor, railing settings and ids, and the height mode. HeightType drives
 * IsDefaultHeight, and that flag decides three things. It controls whether GetHeightAttribute
 * marks Height read-only, whether HeightTypeChanged pulls a floor height from the server, and
 * whether Copy(ChangedTypicalFloorDTO) overwrites Height with the changed floor's height. The
 * mirroring copy reverses the plane's X axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Rhino.Geometry;
using Peldatro.Abstract.Enum;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Geometry;
using Peldatro.Project.Application.Contracts.Dtos;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    /// <summary>
    /// 楼梯基本参数 Dto
    /// </summary>
    [Serializable]
    public abstract class StairBaseInputDTO : ExtrudableSketchBaseInputDTO
    {
        /// <summary>
        /// 楼梯计算平面
        /// </summary>
        public Plane Plane { get; set; }
        /// <summary>
        /// 楼梯宽度
        /// </summary>
        public virtual int Width { get; set; }
        /// <summary>
        /// 踏步高度[mm]
        /// </summary>
        public virtual double RiserHeight { get; set; } = 150;
        /// <summary>
        /// 踏步宽度
        /// </summary>
        public virtual int TreadWidth { get; set; } = 300;
        /// <summary>
        /// 后部平台长度
        /// </summary>
        public virtual int PostFlatLength { get; set; } = 1250;
        /// <summary>
        /// 梯段总数
        /// </summary>
        public  virtual int FlightsCount { get; set; }
        /// <summary>
        /// 上层标准层id
        /// </summary>
        public long UpTypicalFloorId { get; set; }
        /// <summary>
        /// 上层标准层名称
        /// </summary>
        public string UpTypicalFloorName { get; set; }
        /// <summary>
        /// 上层标准层标高
        /// </summary>
        public int UpTypicalFloorElevation { get; set; }
        /// <summary>
        /// 楼梯实例Id
        /// </summary>
        public long InstanceId { get; set; }

        #region 楼梯栏杆参数
        /// <summary>
        /// 栏杆高度
        /// </summary>
        [Field(Label = "栏杆高度", ReadOnly = false, AllowInput = true, DefaultValue = 1500)]
        public int StumpHeight { get; set; }
        /// <summary>
        /// 栏杆定位：向内移动的距离
        /// </summary>
        [Field(Label = "栏杆向内移动距离", ReadOnly = false, AllowInput = true, DefaultValue = 150)]
        public int RailOffDistance { get; set; }
        /// <summary>
        /// 栏杆（方式）
        /// </summary>
        [Field(Label = "栏杆设置方式", AllowInput = true, Options = new object[] { "无", "外侧", "内侧", "双侧" }, ReadOnly = false, DefaultValue = "无")]
        public string RailingSetMode { get; set; }
        /// <summary>
        /// 扶手的Related_ID
        /// </summary>
        public long InsideTopRailingRelatedId { get; set; }
        public long OutSideTopRailingRelatedId { get; set; }
        /// <summary>
        /// 底部栏目的Related_ID
        /// </summary>
        public long InsideBottomRailingRelatedId { get; set; }
        public long OutSideBottomRailingRelatedId { get; set; }
        /// <summary>
        /// 底部栏板id
        /// </summary>
        public long InsideBottomRailingId { get; set; }
        public long OutSideBottomRailingId { get; set; }
        /// <summary>
        /// 顶部扶手id
        /// </summary>
        public long InsideTopRailingId { get; set; }
        public long OutSideTopRailingId { get; set; }
        /// <summary>
        /// 梯段栏杆id
        /// </summary>
        public List<long> StairRailIds { get; set; }
        /// <summary>
        /// 梯段栏杆最小间隔踏步数
        /// </summary>
        [Field(Label = "梯段栏杆最小间隔踏步数", ReadOnly = false, AllowInput = true, DefaultValue = 2)]
        public int MinInterval { get; set; }
        #endregion

        #region 高度类型选择事件
        /// <summary>
        /// 对应层高选择
        /// </summary>
        [FieldCheck(Label = "楼梯总高", IsMultiCheck = false, GroupName = "楼梯高度", SortNo = 2, GroupSortNo = 2, Options = new[] { "取层高", "自定" }, OnChangedMethod = "HeightTypeChanged")]
        public string HeightType { get; set; } = "取层高";
        /// <summary>
        /// 取层高事件触发函数
        /// </summary>
        public void HeightTypeChanged()
        {
            // Only the exact option 取层高 switches to floor-height mode. 自定 or any other string
            // switches it off, and a null HeightType throws here.
            if (this.HeightType.Equals("取层高"))
            {
                IsDefaultHeight = true;
                // This fetches the floors from the server on every switch to floor height. If no
                // floor has TypicalFloorId, the current height is kept.
                var response = PeldatroClientCommunication.HttpGet<List<TypicalFloorsDto>>("/proj/buildings/myfloors");
                Height = response.FirstOrDefault(x => x.Id == this.TypicalFloorId)?.Height ?? Height;
            }
            else
            {
                IsDefaultHeight = false;
            }
        }
        /// <summary>
        /// 化动态属性
        /// </summary>
        /// <returns></returns>
        public FieldAttribute GetHeightAttribute()
        {
            // Height is found by name among the runtime type's public properties. First throws if
            // there is no match, and GetCustomAttribute returns null if that property has no
            // FieldAttribute, which makes the next assignment throw.
            var prop = this.GetType().GetProperties().First(x => x.Name == nameof(this.Height));
            var attr = prop.GetCustomAttribute<FieldAttribute>();
            // The returned attribute marks Height read-only exactly while it follows the floor
            // height. In custom mode it becomes editable again.
            attr.ReadOnly = this.IsDefaultHeight;
            return attr;
        }
        /// <summary>
        /// 是否对应层高，默认为true
        /// </summary>
        public override bool IsDefaultHeight { get; set; } = true;
        /// <summary>
        /// 楼梯高度
        /// </summary>
        [Field(Label = "", AllowInput = false, OnChangedMethod = "HeightChanged", DynamicAttributeMethodName = nameof(GetHeightAttribute), GroupName = "楼梯高度", SortNo = 1, GroupSortNo = 2)]
        public override int Height { get; set; } = 3000;
        #endregion

        /// <summary>
        /// 转移构造函数
        /// </summary>
        /// <param name="xform"></param>
        /// <param name="isMirror"></param>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            // The cast yields null if the base copy is not a StairBaseInputDTO, and that null
            // passes straight through to the return.
            var newModel = base.Copy(xform, isMirror) as StairBaseInputDTO;
            if (isMirror)
            {
                if (newModel != null)
                {
                    // Mirroring keeps the origin and the Y axis and reverses only the X axis.
                    // Plane is a value type, so the rebuilt plane has to be assigned back to the
                    // property.
                    var oldPlane = new Plane(newModel.Plane);
                    newModel.Plane = new Plane(oldPlane.Origin, -oldPlane.XAxis, oldPlane.YAxis);
                }
            }
            return newModel;
        }

        #region 建筑联动
        /// <summary>
        /// <see cref="IBuildingRelevancyExt.Copy(ChangedTypicalFloorDTO)"/>
        /// </summary>
        /// <param name="typicalFloor"></param>
        public override void Copy(ChangedTypicalFloorDTO typicalFloor)
        {
            // The base copy runs first. Height is then replaced by the changed floor's height only
            // in floor-height mode, so a custom height survives floor changes.
            base.Copy(typicalFloor);
            if (IsDefaultHeight)
            {
                Height = typicalFloor.Height;
            }
        }
        #endregion
    }
}
