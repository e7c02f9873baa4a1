/*
 * Room input and output DTOs whose property window loads its choices from the project server.
 * Picking a measure table runs GetRoomTypes, which resolves the table id from
 * BuildingMeasureTables, fetching them if needed, and reloads RoomTypes. Picking a room type runs
 * SetRoomType, which copies the matching id into RoomTypeId. GetBuildingMeasureTables builds the
 * options as "building type:table name", which is the format GetRoomTypes splits on ':'. The
 * output maps back to the input with MapTo.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Shared.Application.Contracts.Dtos;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Room
{

    [Serializable]
    public class FloorRoomInputDTO : RoomBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.Room;
        [FieldAttribute(Label = "房间类型", AllowInput = true, GetOptionsName = nameof(GetRoomTypes), SortNo = 1, OnChangedMethod = nameof(SetRoomType))]
        public string RoomTypeName { get; set; }
        public List<Curve> Boundaries { get; set; }
        public override Discipline Discipline => Discipline.Architecture;
        public Curve Boundary { get; set; }
        public override string DisplayName { get { return "外轮廓"; } }
        public long RoomTypeId { get; set; }
        public List<RoomTypeDto> RoomTypes { get; set; }
        /// <summary>
        /// Records which table name RoomTypes was loaded for. It is not serialized, so a
        /// deserialized object compares RoomMeasureTableName against null on its next lookup.
        /// </summary>
        [NonSerialized]
        private string _roomTypesTableName;
        /// <summary>
        /// Returns the room type names for the picker, loading them on first use and caching them
        /// in RoomTypes until the list is empty again or the room measure table changes.
        /// </summary>
        public String[] GetRoomTypes()
        {
            if (RoomTypes is null || RoomTypes.Count == 0 || _roomTypesTableName != RoomMeasureTableName)
            {
                _roomTypesTableName = RoomMeasureTableName;
                // With an empty table name the stored RoomMeasuresTableId is kept, so the old id
                // decides whether room types are fetched.
                if (RoomMeasureTableName.IsNotNullOrEmpty())
                {
                    if (BuildingMeasureTables is null)
                    {
                        GetBuildingMeasureTables();
                    }
                    // names[0] is the building type and names[1] the table name; when no table
                    // matches both, the id becomes 0.
                    string[] names = RoomMeasureTableName.Split(':');
                    RoomMeasuresTableId = BuildingMeasureTables?.FirstOrDefault(x => x.RoomMeasuresTableName == names[1] && x.BuildingTypeName == names[0])?.RoomMeasuresTableId ?? 0;
                }
                // An id of 0 means no table, so the list is emptied without a request, and the
                // empty list makes the next call try again.
                if (RoomMeasuresTableId == 0)
                {
                    RoomTypes = new();
                }
                else
                {
                    // Only the first page of up to 100 room types is requested.
                    RoomTypes = PeldatroClientCommunication.HttpGet<PageModelDto<RoomTypeDto>>(string.Format("/proj/projects/roomtypegetlist?RoomMeasuresTableId={0}&PageIndex=1&PageSize=100", RoomMeasuresTableId)).Data.ToList();
                }
            }
            return RoomTypes.Select(x => x.Name).ToArray();
        }
        public void SetRoomType()
        {
            // A name with no match in the cached list leaves RoomTypeId unchanged.
            if (RoomTypes != null)
            {
                var roomType = RoomTypes.FirstOrDefault(x => x.Name == RoomTypeName);
                if (roomType != null)
                {
                    RoomTypeId = roomType.Id;
                }
            }
        }
        public string RoomCategoryName { get; set; }
        [FieldAttribute(Label = "房间措施表", AllowInput = true, GetOptionsName = nameof(GetBuildingMeasureTables), SortNo = 0, OnChangedMethod = nameof(GetRoomTypes), IsUpdateInput = false)]
        public string RoomMeasureTableName { get; set; }
        public long RoomMeasuresTableId { get; set; }
        public List<BuildingMeasuresTableDto> BuildingMeasureTables { get; set; }

        public String[] GetBuildingMeasureTables()
        {
            // Each call fetches again for BuildingId and replaces the cached list, which
            // GetRoomTypes then reuses.
            BuildingMeasureTables = PeldatroClientCommunication.HttpGet<List<BuildingMeasuresTableDto>>($"/proj/buildings/buildingmeasurestablegetlist?id={BuildingId}");

            if (BuildingMeasureTables == null)
            {
                return new string[0];
            }

            // Tables without a room measure table name are left out of the options.
            return BuildingMeasureTables.Where(x => !string.IsNullOrEmpty(x.RoomMeasuresTableName)).Select(x => x.BuildingTypeName + ":" + x.RoomMeasuresTableName).ToArray();
        }
        [FieldAttribute(Label = "砌体材料", ReadOnly = true, GroupName = "技术措施", GroupSortNo = 3, SortNo = 1)]
        public string? MasonryName { get; set; }
        [FieldAttribute(Label = "墙面做法", ReadOnly = true, GroupName = "技术措施", GroupSortNo = 3, SortNo = 2)]
        public string? WallCladingMaterialName { get; set; }
        [FieldAttribute(Label = "建筑面积", ReadOnly = true, GroupName = "几何参数", GroupSortNo = 2)]
        public string? FloorArea { get; set; }
        [FieldAttribute(Show = false, Label = "活荷载", ReadOnly = true, GroupName = "技术措施", GroupSortNo = 3)]
        public override string LivingLoadDisplay { get; set; }
        /// <summary>
        /// The ratio is picked from 0, 0.5 and 1, and starts at 1 on both input and output.
        /// </summary>
        [FieldAttribute(Label = "面积系数", ReadOnly = false, AllowInput = false, GroupName = "几何参数", GroupSortNo = 2, Options = new object[] { 0, 0.5, 1 })]
        public double AreaRatio { get; set; } = 1;
    }

    /// <summary>
    /// Mirrors the input room fields by name and adds wall and parapet id lists; GetShapeInput maps
    /// it back to FloorRoomInputDTO.
    /// </summary>
    public class FloorRoomOutputDTO : RoomBaseOutputDto
    {
        public List<Curve> Boundaries { get; set; }
        public override IShapeInput GetShapeInput()
        {
            return this.MapTo<FloorRoomInputDTO>();
        }
        public string RoomMeasureTableName { get; set; }
        public long RoomTypeId { get; set; }
        public string RoomCategoryName { get; set; }
        public string RoomTypeName { get; set; }
        public long RoomMeasuresTableId { get; set; }
        public List<long> WallIds { get; set; }
        public List<long> ParapetIds { get; set; }
        public string?  MasonryName { get; set; }
        public string? WallCladingMaterialName { get; set; }
        public string? FloorArea { get; set; }
        public double AreaRatio { get; set; } = 1;
    }


}
