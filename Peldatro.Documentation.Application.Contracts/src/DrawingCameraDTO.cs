/*
 * Holds a drawing camera's full state: its viewing rectangle and plane, direction sign curves,
 * size and height settings, elevation and centerline segments. GetOutputDTO turns it into one of
 * two output types and chooses between them by IsHorizontal. That flag therefore decides both the
 * concrete class and the ObjectType tag the output carries.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class DrawingCameraDTO
    {
        /// <summary>
        /// 相机Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 视图Id
        /// </summary>
        public long DrawingId { get; set; }
        /// <summary>
        /// 楼栋Id
        /// </summary>
        public long BuildingId { get; set; }
        /// <summary>
        /// 专业
        /// </summary>
        public Discipline Discipline { get; set; }
        /// <summary>
        /// 视野范围 Rectangle3d
        /// </summary>
        public Rectangle3d Boundary { get; set; }
        /// <summary>
        /// Plane, like DrawingId, stays only on this DTO; GetOutputDTO copies it to neither output
        /// type.
        /// </summary>
        public Plane Plane { get; set; }
        /// <summary>
        /// Chooses the output type in GetOutputDTO: true gives HorizontalCameraOutputDTO and false
        /// gives VerticalCameraOutputDTO.
        /// </summary>
        public bool IsHorizontal { get; set; }
        /// <summary>
        /// 方向标方向线的长度
        /// </summary>
        public int DirectionSignLength { get; set; }
        /// <summary>
        /// 方向标指向上方的
        /// </summary>
        public Curve UpwardSign { get; set; }
        /// <summary>
        /// 方向标指向正前方（屏幕）的
        /// </summary>
        public Curve ForwardSign { get; set; }
        /// <summary>
        /// 是否固定尺寸
        /// </summary>
        public bool IsFixedSize { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }
        public int BottomHeight { get; set; }
        /// <summary>
        /// Degree 角度
        /// </summary>
        public double Angle { get; set; }
        /// <summary>
        /// 向下的高度
        /// </summary>
        public int DownwardHeight { get; set; }
        /// <summary>
        /// 向上的高度
        /// </summary>
        public int UpwardHeight { get; set; }
        /// <summary>
        /// 相机基线相对于项目正负零的高度
        /// </summary>
        public int Elevation { set; get; }
        /// <summary>
        /// centerLine segment
        /// </summary>
        public List<Segment> Segments { get; set; }
        /// <summary>
        /// Builds a new output by copying fields. Segments and the sign curves are reference types,
        /// so the output shares the same list and curve objects with this DTO, while the
        /// Rectangle3d Boundary is a struct and is copied by value.
        /// </summary>
        public DrawingCameraOutputDTO GetOutputDTO()
        {
            if (IsHorizontal)
            {
                // The horizontal branch sets neither DownwardHeight nor UpwardHeight and tags the
                // output as HorizontalCamera.
                return new HorizontalCameraOutputDTO
                {
                    Id = Id,
                    Angle = Angle,
                    BottomHeight = BottomHeight,
                    DirectionSignLength = DirectionSignLength,
                    Discipline = Discipline,
                    Height = Height,
                    IsFixedSize = IsFixedSize,
                    ObjectType = PeldatroObjectType.HorizontalCamera,
                    Width = Width,
                    Boundary = Boundary,
                    BuildingId = BuildingId,
                    Segments = Segments,
                    Elevation = Elevation,
                    ForwardSign = ForwardSign,
                    UpwardSign = UpwardSign,
                };
            }
            else
            {
                // The vertical branch copies the same fields, adds DownwardHeight and
                // UpwardHeight, and tags the output as VerticalCamera.
                return new VerticalCameraOutputDTO
                {
                    Id = Id,
                    Angle = Angle,
                    BottomHeight = BottomHeight,
                    DirectionSignLength = DirectionSignLength,
                    Discipline = Discipline,
                    Height = Height,
                    IsFixedSize = IsFixedSize,
                    ObjectType = PeldatroObjectType.VerticalCamera,
                    Width = Width,
                    Boundary = Boundary,
                    BuildingId = BuildingId,
                    Segments = Segments,
                    Elevation = Elevation,
                    ForwardSign = ForwardSign,
                    UpwardSign = UpwardSign,
                    DownwardHeight = DownwardHeight,
                    UpwardHeight = UpwardHeight,
                };
            }
        }
    }
}
