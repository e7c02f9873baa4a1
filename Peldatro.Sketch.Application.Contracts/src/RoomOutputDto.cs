/*
 * Carries a room's output data: boundary and nested contours, linked wall and parapet ids,
 * material and level fields, and the measures-table and room-type selection. RoomTypeTreeData
 * turns that selection into a tree of one or two levels, and GetShapeInput maps the object back to
 * a RoomInputDto for editing.
 */
using Peldatro.Abstract;
using Rhino.Geometry;
using System.Collections.Generic;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public class RoomOutputDto:RoomBaseOutputDto
    {
        /// <summary>
        /// 嵌套轮廓     
        /// </summary>
        public List<Curve> InnerContours { get; set; }

        public override IShapeInput GetShapeInput()
        {
            return Peldatro.Common.PeldatroAutoMapper.MapTo<RoomOutputDto,RoomInputDto>(this);
        }

        public TreeData RoomTypeTreeData
        {
            get
            {
                // A measures table id of 0 means nothing is selected, so no tree is built and the
                // result is null.
                if (RoomMeasuresTableId == 0) return null;
                var treeData = new TreeData()
                {
                    Id = RoomMeasuresTableId,
                    Name = RoomMeasureTableName
                };
                // The room type becomes the only child just when its id is non-zero; for example,
                // table 5 with type 0 gives a root node with no children.
                if (RoomTypeId != 0)
                {
                    treeData.Children = new List<TreeData>()
                    {
                        new TreeData{Id=RoomTypeId,Name=RoomTypeName}
                    };
                }
                return treeData;
            }
        }

        /// <summary>
        /// 指标表的完整名
        /// </summary>
        public string RoomMeasureTableName { get; set; }
        public long RoomTypeId { get; set; }

        public string RoomCategoryName { get; set; }

        
        public string RoomTypeName { get; set; }

        public Curve Boundary { get; set; }

        public long RoomMeasuresTableId { get; set; }
        public List<long> WallIds { get; set; }
        public List<long> ParapetIds { get; set; }


        public bool IsExterior { get; set; }

        public string MasonryName { get; set; }

        public string WallCladingMaterialName { get; set; }

        public string CeilingCladingMaterialName { get; set; }
        public string FloorCladingMaterialName { get; set; }

        public int FinishLevel { get; set; }    //装修等级

        public int StructureLevel { get; set; } //建筑耐火等级

        /// <summary>
        /// 面积比例
        /// </summary>
        public double AreaRatio { get; set; } = 1;

        public string FloorArea { get; set; }
    }
}
