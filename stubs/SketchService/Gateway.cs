// Stand-in for the gateway (see README.md, "Stand-ins"): the HTTP routes the plug-in calls, under
// the prefix given by --prefix (the plug-in's is /api/). The project, its buildings and their
// typical floors, measure tables, sheet sets, room types, elevator prototypes and cladding materials
// come from building.json beside it; ids come from the hubs' own counter; the rest is kept in
// memory as it is saved.
using Mapster;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Common.Json;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Geometry;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Project.Application.Contracts.Dtos.Project.ElectroEquipment;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Shared.Events;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;
using Peldatro.User.Application.Contracts.Dtos;
using Peldatro.Zoning.Application.Contracts.DTOs;
using Rhino.Geometry;

/// <summary>
/// The project of building.json.
/// </summary>
public class ProjectData
{
    public long Id { get; set; }

    public List<BuildingData> Buildings { get; set; } = [];

    public List<RoomTypeDto> RoomTypes { get; set; } = [];

    public List<ElevatorPrototypeDto> ElevatorPrototypes { get; set; } = [];

    public List<CladdingMaterialDto> CladdingMaterials { get; set; } = [];

    public static ProjectData Load(string path)
    {
        // building.json nests floors, tables, sheet sets and drawings under their owners, so their
        // owner ids and names are filled in here from that nesting. Physical floors and drawings
        // may be absent.
        var project = JsonConvert.DeserializeObject<ProjectData>(File.ReadAllText(path));
        foreach (var building in project.Buildings)
        {
            foreach (var floor in building.TypicalFloors)
            {
                (floor.BuildingId, floor.BuildingName) = (building.Id, building.Name);
                floor.PhysicalFloors?.ForEach(f => f.BuildingId = building.Id);
            }

            building.MeasuresTables.ForEach(t => t.BuildingId = building.Id);
            foreach (var sheetSet in building.SheetSets.Values)
            {
                (sheetSet.ProjectId, sheetSet.BuildingId) = (project.Id, building.Id);
                foreach (var subSet in sheetSet.SubSets)
                {
                    (subSet.SheetSetId, subSet.BuildingName) = (sheetSet.Id, building.Name);
                    subSet.Drawings?.ForEach(d => d.SheetSubSetId = subSet.Id);
                }
            }
        }

        return project;
    }
}

public class BuildingData
{
    public long Id { get; set; }

    public string Name { get; set; }

    public List<TypicalFloorsDto> TypicalFloors { get; set; } = [];

    public List<BuildingMeasuresTableDto> MeasuresTables { get; set; } = [];

    public Dictionary<SheetSetType, SheetSetDTO> SheetSets { get; set; } = [];
}

public static class Gateway
{
    /// <summary>
    /// Kept only in memory and shared by every request, so they are lost on restart.
    /// </summary>
    private static readonly Dictionary<long, PolygonSectionDTO> Sections = new();
    private static readonly Dictionary<long, DrawingCameraInputDTO> Cameras = new();

    public static void MapGateway(this WebApplication app, ProjectData project, ShapeStore store)
    {
        // The prefix falls back to /api when --prefix is not given.
        var gateway = app.MapGroup(app.Configuration["prefix"] ?? "/api");
        // Gives null for an unknown building, which the routes answer with NotFound.
        var building = (long id) => project.Buildings.FirstOrDefault(b => b.Id == id);
        // Looks through every building's drawings, so a drawing id must be unique across the
        // project.
        var drawingOf = (long id) => project.Buildings.SelectMany(b => b.SheetSets.Values).SelectMany(s => s.SubSets).SelectMany(s => s.Drawings ?? []).FirstOrDefault(d => d.Id == id);

        gateway.MapGet("/proj/buildings/myfloors", () => Reply(project.Buildings.SelectMany(b => b.TypicalFloors)));
        gateway.MapGet("/proj/buildings/{id:long}/floorsdetail", (long id) => Reply(building(id)?.TypicalFloors ?? []));

        // Each typical floor named takes its name, type, height and storeys; the building's
        // storeys are then stacked again from its lowest elevation, each typical floor's height.
        // The floors whose name, elevation or height changed are pushed to the sketch clients.
        gateway.MapPut("/proj/buildings/updatetypicalfloors", async (HttpRequest request, IHubContext<SketchHub> sketch) =>
        {
            var update = await Read<TypicalFloorsUpdationDto>(request);
            if (building(update.BuildingId) is not { } edited)
            {
                return Results.NotFound();
            }

            // Taken before any edit, so the floors pushed below are only those whose name,
            // elevation or height actually changed.
            var origins = edited.TypicalFloors.ToDictionary(f => f.Id, f => (f.Name, f.Elevation, f.Height));
            // The storeys of all typical floors are pooled, so a change can move a storey from one
            // typical floor to another. Ids not found among them are dropped.
            var storeys = edited.TypicalFloors.SelectMany(f => f.PhysicalFloors ?? []).ToList();
            foreach (var change in update.TypicalFloors)
            {
                if (edited.TypicalFloors.FirstOrDefault(f => f.Id == change.Id) is { } floor)
                {
                    (floor.Name, floor.Type, floor.Height) = (change.Name, change.Type, change.Height);
                    floor.PhysicalFloors = storeys.Where(p => change.PhysicalFloorIds.Contains(p.Id)).ToList();
                    floor.NumberOfFloor = floor.PhysicalFloors.Count;
                }
            }

            // Throws on a building with no typical floors. Example: lowest elevation 0, floor 1 of
            // height 3 with two storeys, floor 2 of height 4 with one; the storeys stand at 0, 3
            // and 6, and floor 2 at 6.
            var elevation = edited.TypicalFloors.Min(f => f.Elevation);
            foreach (var floor in edited.TypicalFloors.OrderBy(f => f.Number))
            {
                // A typical floor stands at its first storey; one with no storeys takes the
                // running elevation and adds no height.
                floor.Elevation = elevation;
                foreach (var storey in (floor.PhysicalFloors ?? []).OrderBy(p => p.Number))
                {
                    (storey.Elevation, storey.Height) = (elevation, floor.Height);
                    elevation += floor.Height;
                }
            }

            var changed = edited.TypicalFloors.Where(f => origins[f.Id] != (f.Name, f.Elevation, f.Height)).Select(f => new ChangedTypicalFloor
            {
                TypicalFloorId = f.Id, OriginTypicalFloorName = origins[f.Id].Name, OriginElevation = origins[f.Id].Elevation, OriginHeight = origins[f.Id].Height,
                TypicalFloorName = f.Name, Elevation = f.Elevation, Height = f.Height
            }).ToList();
            var floors = new TypicalFloorsData { ProjectId = project.Id, BuildingId = edited.Id, FloorsNum = edited.TypicalFloors.Count, ChangedTypicalFloors = changed };
            await sketch.Clients.All.SendAsync("TypicalFloorsChanged", floors, false);
            return Results.Ok();
        });
        gateway.MapGet("/proj/buildings/buildingmeasurestablegetlist", (long id) => Reply(building(id)?.MeasuresTables ?? []));
        gateway.MapGet("/proj/projects/roomtypegetlist", (long roomMeasuresTableId, int pageIndex, int pageSize) =>
            Reply(Page(project.RoomTypes.Where(r => r.RoomMeasuresTableId == roomMeasuresTableId), pageIndex, pageSize)));
        gateway.MapGet("/proj/equipments/elevatorprototypegetlist", (int pageIndex, int pageSize) => Reply(Page(project.ElevatorPrototypes, pageIndex, pageSize)));
        gateway.MapGet("/proj/claddingmaterials/detaillist", (long projectId, int pageIndex, int pageSize) =>
            Reply(Page(project.CladdingMaterials.Where(m => m.ProjectId == projectId), pageIndex, pageSize)));

        // The options of the enum the path names, with the names of their Named attributes.
        gateway.MapGet("/user/common/{name}/enumoptionsgetlist", (string name) =>
            ShapeStore.PluginTypes.Value.FirstOrDefault(t => t.IsEnum && t.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) is { } type
                ? Reply(Enum.GetValues(type).Cast<object>().Select(v => new EnumOptionsItemDto { Key = v.ToString(), Value = Convert.ToInt32(v), Name = v.ToName() }))
                : Results.NotFound());
        // A negative count makes Enumerable.Range throw.
        gateway.MapGet("/sketch/Ids/nextId/{count:int}", (int count) => Reply(Enumerable.Range(0, count).Select(i => store.NextId())));

        gateway.MapGet("/sketch/polygonsections", () => Reply(Sections.Values));
        gateway.MapPut("/sketch/polygonsection", async (HttpRequest request) =>
        {
            var section = await Read<PolygonSectionDTO>(request);
            // Id 0 marks a new section, which takes a fresh id; any other id replaces the section
            // saved under it.
            section.Id = section.Id == 0 ? store.NextId() : section.Id;
            Sections[section.Id] = section;
            return Reply(section);
        });

        gateway.MapGet("/sketch/openingframeget", (long id) => store.Shapes.GetValueOrDefault(id) is OpeningFrameOutputDTO frame ? Reply(frame) : Results.NotFound());
        gateway.MapGet("/sketch/openingframeinputget", (long id) => store.Shapes.GetValueOrDefault(id) is OpeningFrameOutputDTO frame ? Reply(frame.GetShapeInput()) : Results.NotFound());

        // A facade is numbered after the building's highest; the applied one is the only one applied.
        gateway.MapPost("/solid/facade", async (HttpRequest request) =>
        {
            // The facade input comes as a JSON string in the body's Body member, so it is parsed
            // twice.
            var input = JsonConvert.DeserializeObject<FacadeInputDTO>((string)(await Read<JObject>(request))["Body"]);
            var facade = (FacadeOutputDTO)store.ToOutput(input);
            // The facade is not yet stored when numbered, and DefaultIfEmpty makes a building's
            // first facade 1. Example: numbers 1 and 3 give 4.
            facade.Number = store.Shapes.Values.OfType<FacadeOutputDTO>().Where(f => f.BuildingId == facade.BuildingId).Select(f => f.Number).DefaultIfEmpty().Max() + 1;
            store.Shapes[facade.Id] = facade;
            return Reply(facade);
        });
        // The type test runs first, so an id of another kind of shape is answered NotFound and
        // left in place.
        gateway.MapDelete("/solid/facade", (long id) => store.Shapes.GetValueOrDefault(id) is FacadeOutputDTO facade && store.Shapes.Remove(id) ? Reply(facade) : Results.NotFound());
        gateway.MapGet("/solid/applyfacade", (long id) =>
        {
            var facades = store.Shapes.Values.OfType<FacadeOutputDTO>().ToList();
            // Spans the facades of all buildings; an unknown id leaves none applied. All of them
            // are returned.
            facades.ForEach(f => f.Apply = f.Id == id);
            return Reply(facades);
        });

        // IZoningService.CreateBuildingSuiteZoneAsync(buildingId).
        gateway.MapPost("/zoning/createbuildingsuitezone", (long buildingId) =>
            building(buildingId) is { } zoned ? Reply(BuildingZone(zoned, store)) : Results.NotFound());

        // The building's sheet set of the kind, each subset with its drawings and the sheets held
        // for it.
        gateway.MapGet("/documentation/sheetset/get", (long buildingId, SheetSetType sheetSetType) =>
        {
            // Each request rebuilds every subset's sheets from the stored shapes of that building,
            // replacing what the sheet set held.
            if (building(buildingId)?.SheetSets.GetValueOrDefault(sheetSetType) is not { } sheetSet)
            {
                return Results.NotFound();
            }

            var shapes = store.Buildings.GetValueOrDefault(buildingId)?.Values.ToList() ?? [];
            foreach (var subSet in sheetSet.SubSets)
            {
                subSet.Sheets = shapes.OfType<SheetOutputDTO>().Where(s => s.SheetSubSetId == subSet.Id).Select(s => s.MapTo<SheetDTO>()).ToList();
            }

            sheetSet.SheetsCount = sheetSet.SubSets.Sum(s => s.SheetsCount);
            return Reply(sheetSet);
        });
        gateway.MapPut("/documentation/sheetset/sheet/update", async (HttpRequest request) =>
        {
            var operation = await Read<SheetOperationDTO>(request);
            return Update(store.Shapes.GetValueOrDefault(operation.Id) as SheetOutputDTO, operation);
        });
        gateway.MapPut("/documentation/sheetset/drawing/update", async (HttpRequest request) =>
        {
            var operation = await Read<DrawingOperationDTO>(request);
            return Update(drawingOf(operation.Id), operation);
        });
        gateway.MapPut("/documentation/sheetset/movedrawings", async (HttpRequest request) =>
        {
            var move = await Read<MoveDrawingsReqDTO>(request);
            foreach (var drawingMove in move.DrawingMoves)
            {
                if (drawingOf(drawingMove.Id) is { } drawing)
                {
                    // The plane is a struct, so the moved copy must be assigned back. It keeps its
                    // height; unknown drawing ids are skipped.
                    var plane = drawing.Plane;
                    plane.Origin = new Point3d(drawingMove.CoordinateInSheet.X, drawingMove.CoordinateInSheet.Y, plane.Origin.Z);
                    (drawing.SheetId, drawing.Plane) = (move.SheetId, plane);
                }
            }
        });

        // A camera is saved as its output among the shapes, and as its input for its floors; a new
        // one is pushed to the sketch clients.
        foreach (var (kind, type) in new[] { ("horizontalcamera", typeof(HorizontalCameraInputDTO)), ("verticalcamera", typeof(VerticalCameraInputDTO)) })
        {
            // Each iteration captures its own type, so each route reads its own camera kind. Only
            // an added camera is pushed to the sketch clients; an update is not.
            gateway.MapPost($"/documentation/sheetset/{kind}/add", async (HttpRequest request, IHubContext<SketchHub> sketch) =>
            {
                var camera = SaveCamera(store, (DrawingCameraInputDTO)await Read(request, type));
                await sketch.Clients.All.SendAsync("NewShapes", new[] { camera });
                return Reply(camera);
            });
            gateway.MapPut($"/documentation/sheetset/{kind}/update", async (HttpRequest request) =>
                SaveCamera(store, (DrawingCameraInputDTO)await Read(request, type)));
        }

        // A camera not yet saved takes its drawing's floors.
        gateway.MapGet("/documentation/sheetset/camerafloorinfo/get", (long id, long drawingId) =>
        {
            var floors = building(store.CurrentBuilding)?.TypicalFloors.Select(f => new DrawingCameraFloorInfoDataDto { Id = f.Id, Name = f.Name }).ToList() ?? [];
            // A saved vertical camera's floors come first, then the drawing's; a horizontal camera
            // has no floors of its own. With neither, no floor is current.
            var chosen = (Cameras.GetValueOrDefault(id) as VerticalCameraInputDTO)?.FloorIds ?? drawingOf(drawingId)?.TypicalFloorIds ?? [];
            return Reply(new DrawingCameraFloorInfoDto { AllFloorInfoData = floors, CurrentEffectFloorInfoData = floors.Where(f => chosen.Contains(f.Id)).ToList() });
        });
    }

    /// <summary>
    /// The plainest zone tree of a building: its typical floors as floors, one unit building with a
    /// unit floor per typical floor, and on each a suite per room among that floor's shapes, drawn
    /// by the room's outline. Every zone has its segments, empty or not: the workspace draws no
    /// shape without.
    /// </summary>
    private static BuildingZoneOutputDTO BuildingZone(BuildingData building, ShapeStore store)
    {
        // Slabs are left out, so every other room of the building becomes a suite.
        var rooms = store.Buildings.GetValueOrDefault(building.Id)?.Values.OfType<RoomBaseOutputDto>().Where(r => r is not SlabOutputDto).ToList() ?? [];
        // Every zone takes a new id, so each call builds a whole new tree with fresh ids. Zones
        // above floor level carry typical floor 0.
        T Zone<T>(PeldatroObjectType type, string name, long typicalFloorId) where T : ZoneBaseOutput, new() =>
            new() { Id = store.NextId(), ObjectType = type, Name = name, TypicalFloorId = typicalFloorId, BuildingId = building.Id, Segments = [] };
        var unitBuilding = Zone<UnitBuildingZoneOutputDTO>(PeldatroObjectType.UnitBuildingZone, "1单元", 0);
        unitBuilding.UnitFloors = building.TypicalFloors.Select(f =>
        {
            var unitFloor = Zone<UnitFloorZoneOutputDTO>(PeldatroObjectType.UnitFloorZone, f.Name, f.Id);
            (unitFloor.BuildingName, unitFloor.TypicalFloorName, unitFloor.UnitBuildingName, unitFloor.Publics) = (building.Name, f.Name, unitBuilding.Name, []);
            unitFloor.Suites = rooms.Where(r => r.TypicalFloorId == f.Id).Select(r =>
            {
                var suite = Zone<SuiteOutputDTO>(PeldatroObjectType.Suite, r.Name, f.Id);
                // The contour is duplicated so that the suite's segment never shares the room's
                // own curve.
                suite.Segments.Add(new Segment { Geometry = r.Contour.DuplicateCurve(), Layers = new[] { nameof(Discipline.Civil), "Zone", f.Name, nameof(PeldatroObjectType.Suite) } });
                return suite;
            }).ToList();
            return unitFloor;
        }).ToList();
        var zone = Zone<BuildingZoneOutputDTO>(PeldatroObjectType.BuildingZone, building.Name, 0);
        zone.UnitBuildings = [unitBuilding];
        zone.Floors = building.TypicalFloors.Select(f => Zone<FloorZoneOutputDTO>(PeldatroObjectType.FloorZone, f.Name, f.Id)).ToList();
        // Example: two unit floors with 3 and 5 rooms give 8 suites.
        zone.SuitesCount = unitBuilding.UnitFloors.Sum(f => f.Suites.Count);
        return zone;
    }

    private static IShapeOutput SaveCamera(ShapeStore store, DrawingCameraInputDTO input)
    {
        var camera = store.ToOutput(input);
        // The output and the input are kept under the same id, which the floor info route uses.
        store.Shapes[camera.Id] = camera;
        Cameras[camera.Id] = input;
        return camera;
    }

    /// <summary>
    /// An operation's members, but those it leaves null (the property panel's drawing edit names no
    /// typical floors), go onto the saved object.
    /// </summary>
    private static readonly TypeAdapterConfig IgnoreNulls = new TypeAdapterConfig().Default.IgnoreNullValues(true).Config;

    private static IResult Update<TOperation, TSaved>(TSaved saved, TOperation operation)
    {
        if (saved == null)
        {
            return Results.NotFound();
        }

        // Value-type members are never null, so they are always copied, zeros included.
        operation.Adapt(saved, IgnoreNulls);
        return Results.Ok();
    }

    private static PageModelDto<T> Page<T>(IEnumerable<T> items, int pageIndex, int pageSize)
    {
        var all = items.ToList();
        // pageIndex counts from 1. Example: pageIndex 2, pageSize 10 gives items 10 to 19. The
        // total is the count before paging.
        return new PageModelDto<T>(pageIndex, pageSize, all.Skip((pageIndex - 1) * pageSize).Take(pageSize).ToList(), all.Count);
    }

    /// <summary>
    /// The plug-in's JSON settings, with the core library named as the plug-in on .NET Framework
    /// knows it.
    /// </summary>
    private static readonly JsonSerializerSettings ReplySettings = new(JsonSettings.JsonSerializerSettings) { SerializationBinder = new FrameworkBinder() };

    private static IResult Reply(object value) => Results.Text(JsonConvert.SerializeObject(value, ReplySettings), "application/json");

    private class FrameworkBinder : DefaultSerializationBinder
    {
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // Both names are rewritten because the type name holds the assembly names of generic
            // arguments too.
            base.BindToName(serializedType, out assemblyName, out typeName);
            (assemblyName, typeName) = (assemblyName?.Replace("System.Private.CoreLib", "mscorlib"), typeName?.Replace("System.Private.CoreLib", "mscorlib"));
        }
    }

    private static async Task<T> Read<T>(HttpRequest request) => (T)await Read(request, typeof(T));

    /// <summary>
    /// A body is read into new members: no getter of the DTO runs (a vertical camera's
    /// FloorNameStrs would ask the gateway, from inside it, for its floors).
    /// </summary>
    private static readonly JsonSerializerSettings ReadSettings = new(JsonSettings.JsonSerializerSettings) { ObjectCreationHandling = ObjectCreationHandling.Replace };

    private static async Task<object> Read(HttpRequest request, Type type) => JsonConvert.DeserializeObject(await new StreamReader(request.Body).ReadToEndAsync(), type, ReadSettings);
}
