using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;

namespace Peldatro.Solid.Application.Contracts.Dtos
{
    /// <summary>
    /// Shared input for every solid kind; ObjectType and Discipline tell the receiver which solid
    /// this is. Heights and elevations are whole numbers, so fractions cannot be sent. When
    /// IsDefaultHeight is true, the height follows the typical floor's default rather than
    /// DisplayHeight.
    /// </summary>
    public class SolidBaseInputDto:IInputDto, IDto
    {
        /// <summary>
        /// 实体类别
        /// </summary>
        public PeldatroObjectType ObjectType { get; set; }
        /// <summary>
        /// 设计类型
        /// </summary>
        public Discipline Discipline { get; set; }
        /// <summary>
        /// 实体Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 轮廓线
        /// </summary>
        public Curve Contour { get; set; }
        /// <summary>
        /// 拉伸用线
        /// </summary>
        public Curve ExtrudableContour { get; set; }
        /// <summary>
        /// 拉伸高度
        /// </summary>
        public Vector3d ExtrusionVector { get; set; }
        /// <summary>
        /// 建筑Id
        /// </summary>
        public  long BuildingId { get; set; }
        /// <summary>
        /// 标准层Id
        /// </summary>
        public long TypicalFloorId { get; set; }
        /// <summary>
        /// 显示高度
        /// </summary>
        public int DisplayHeight { get; set; }
        /// <summary>
        /// 标高
        /// </summary>
        public int BottomHeight { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 门窗Id
        /// </summary>
        public long SolidOpeningFrameId { get; set; }

        /// <summary>
        /// 是否是默认高度（即根据所属标准层的默认高度显示）
        /// </summary>
        public bool IsDefaultHeight { get; set; }

        /// <summary>
        /// 是否需要更新实体轮廓
        /// </summary>
        public bool IsNeedUpdateSolid { get; set; }

        /// <summary>
        /// 铝合金等组件摆放的路径轨迹线
        /// </summary>
        public Curve Rail { get; set; }
    }
}
