// Stand-in for the sketch and solid services and the gateway (see README.md, "Stand-ins"): SignalR
// hubs with the MessagePack protocol under the plug-in's own options, holding the shapes in memory,
// and the gateway's HTTP routes (Gateway.cs). A committed input becomes its output through the
// contracts' own mapping, and the result is pushed back as the real services do.
// Start: dotnet SketchService.dll --urls http://127.0.0.1:PORT [--prefix /api]
using System.Reflection;
using Microsoft.AspNetCore.SignalR;
using Peldatro;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Common.MessagePacks;
using Peldatro.Geometry;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Solid.Application.Contracts.Dtos;
using Rhino.Geometry;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSignalR(o => o.MaximumReceiveMessageSize = null)
    .AddMessagePackProtocol(o => o.SerializerOptions = PeldatroMessagePackOptions.SerializerOptions);
var project = ProjectData.Load(Path.Combine(AppContext.BaseDirectory, "building.json"));
var store = new ShapeStore { CurrentBuilding = project.Buildings.First().Id, Project = project };
builder.Services.AddSingleton(store);
var app = builder.Build();
app.MapHub<SketchHub>("/SketchHub");
app.MapHub<SolidHub>("/SolidHub");
app.MapGateway(project, store);
app.Run();

/// <summary>
/// The shapes of each building, with the ids the services hand out.
/// </summary>
public class ShapeStore
{
    private long _nextId = 1000;

    public Dictionary<long, Dictionary<long, IShapeOutput>> Buildings { get; } = new();

    public long CurrentBuilding { get; set; }

    /// <summary>
    /// The project of building.json, whose typical floors name the shapes' layers.
    /// </summary>
    public ProjectData Project { get; init; }

    public Dictionary<long, IShapeOutput> Shapes => Buildings.TryGetValue(CurrentBuilding, out var shapes) ? shapes : Buildings[CurrentBuilding] = new();

    public long NextId() => Interlocked.Increment(ref _nextId);

    /// <summary>
    /// The plug-in's types that load here (not those that need WPF).
    /// </summary>
    public static readonly Lazy<Type[]> PluginTypes = new(() =>
    {
        try
        {
            return typeof(SketchBaseOutputDto).Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            return e.Types.Where(t => t != null).ToArray();
        }
    });

    /// <summary>
    /// The output type of each input type, as the outputs name it: each output type, made empty
    /// (its lists empty), is asked for its input through its own GetShapeInput.
    /// </summary>
    private static readonly Lazy<Dictionary<Type, Type>> OutputTypes = new(() =>
    {
        var map = new Dictionary<Type, Type>();
        foreach (var type in PluginTypes.Value.Where(t => typeof(IShapeOutput).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
        {
            var output = (IShapeOutput)Activator.CreateInstance(type);
            foreach (var list in type.GetProperties().Where(p => p.CanRead && p.CanWrite && p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>) && p.GetValue(output) == null))
            {
                list.SetValue(output, Activator.CreateInstance(list.PropertyType));
            }

            try
            {
                if (output.GetShapeInput() is { } input)
                {
                    map.TryAdd(input.GetType(), type);
                }
            }
            catch (Exception)
            {
                // An output that can't name its input when empty gives no mapping.
            }
        }

        return map;
    });

    private static readonly MethodInfo MapTo = typeof(PeldatroAutoMapper).GetMethods().First(m => m.Name == nameof(PeldatroAutoMapper.MapTo) && m.GetGenericArguments().Length == 1);

    /// <summary>
    /// The output of an input: a wall through its own GetWallBaseOutput, another input through the
    /// mapper to the output type that maps back to it; then what the service computes (an opening's
    /// frame, a wall's contour, a room's or slab's area, a copy frame's region) and its segments.
    /// </summary>
    public IShapeOutput ToOutput(IShapeInput input)
    {
        if (input.Id == 0)
        {
            input.Id = NextId();
        }

        if (input is WallOpeningBaseInputDTO opening && Shapes.GetValueOrDefault(opening.OpeningFrameId) is not OpeningFrameOutputDTO)
        {
            opening.OpeningFrameId = FrameOf(opening).Id;
        }

        var type = input.GetType();
        var output = input is WallBaseInputDto wall ? wall.GetWallBaseOutput()
            : OutputTypes.Value.TryGetValue(type, out var outputType) ? (IShapeOutput)MapTo.MakeGenericMethod(outputType).Invoke(null, new object[] { input })
            : throw new HubException($"No output type for {type.Name}");
        switch (output)
        {
            // The outline of the axis by its left (positive, to the left) and right widths.
            case WallBaseOutputDto { BaseCurve: { } axis } wallOutput when axis.TryGetPolyline(out var polyline):
                wallOutput.Contour = new PolylineCurve(polyline).LineToContour(Plane.WorldXY, wallOutput.LeftWidth, -wallOutput.RightWidth);
                break;
            // A room's or slab's area: its outline's, less its inner contours'.
            case RoomBaseOutputDto { Contour: { } contour } room:
                var inner = room switch { RoomOutputDto r => r.InnerContours, SlabOutputDto slab => slab.InnerContours, _ => null } ?? [];
                room.Area = (AreaMassProperties.Compute(contour)?.Area ?? 0) - inner.Sum(c => AreaMassProperties.Compute(c)?.Area ?? 0);
                break;
            case CopyOutputDTO copy when Shapes.GetValueOrDefault(copy.SourceId) is SourceOutputDTO { Region: { } region }:
                copy.Region = region.DeepClone();
                copy.Region.Transform(copy.Xform);
                break;
        }

        if (output is ShapeOutputBaseDto shape)
        {
            shape.Segments = SegmentsOf(output);
        }

        return output;
    }

    /// <summary>
    /// The frame made with an opening, held among the shapes: the opening's outline, width by
    /// height, standing on its plane (along its X axis and upwards), as the original and the split
    /// body.
    /// </summary>
    private OpeningFrameOutputDTO FrameOf(WallOpeningBaseInputDTO opening)
    {
        var plane = new Plane(opening.Plane.Origin, opening.Plane.XAxis, opening.Plane.ZAxis);
        var body = Brep.CreateFromSurface(new PlaneSurface(plane, new Interval(-opening.Width / 2, opening.Width / 2), new Interval(0, opening.Height)));
        var frame = (OpeningFrameOutputDTO)ToOutput(new OpeningFrameInputDTO
        {
            BuildingId = opening.BuildingId, TypicalFloorId = opening.TypicalFloorId, TypicalFloorName = opening.TypicalFloorName,
            RefObjectId = opening.Id, RefObjectType = opening.ObjectType, SerialNumber = opening.SerialNumber, MaterialName = opening.MaterialName,
            Height = opening.Height, Plane = opening.Plane, BaseCurve = opening.BaseCurve, OriginalBody = body, SplitBody = body, SideOpens = [], SlideOpens = []
        });
        Shapes[frame.Id] = frame;
        return frame;
    }

    /// <summary>
    /// The plainest drawing of an output: each curve, region and solid among its members, on the
    /// layer path the workspace reads: its discipline, its module (Solid or Sketch), its typical
    /// floor and its kind.
    /// </summary>
    public List<Segment> SegmentsOf(IShapeOutput output)
    {
        var floorId = output switch { SketchBaseOutputDto sketch => sketch.TypicalFloorId, SolidBaseOutputDto solid => solid.TypicalFloorId, _ => 0 };
        var floor = Project.Buildings.SelectMany(b => b.TypicalFloors).FirstOrDefault(f => f.Id == floorId)?.Name;
        var layers = new[] { output.Discipline.ToString(), output is ISolid ? "Solid" : "Sketch", floor, output.ObjectType.ToString() };
        return output.GetType().GetProperties()
            .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0 && (typeof(GeometryBase).IsAssignableFrom(p.PropertyType) || typeof(IEnumerable<GeometryBase>).IsAssignableFrom(p.PropertyType)))
            .SelectMany(p => p.GetValue(output) switch { GeometryBase geometry => [geometry], IEnumerable<GeometryBase> geometries => geometries, _ => [] })
            .Where(g => g != null && g.IsValid)
            .Select(g => new Segment { Geometry = g.Duplicate(), Layers = layers })
            .ToList();
    }
}

public class SketchHub(ShapeStore store) : Hub
{
    public IShapeOutput[] GetListAsync() => store.Shapes.Values.ToArray();

    /// <summary>
    /// A batch that can't be turned into outputs is kept out whole and told back as "Error".
    /// </summary>
    public async Task CommitAsync(Guid commitId, string commitType, string from, IShapeInput[] news, IShapeInput[] deletes)
    {
        IShapeOutput[] outputs;
        try
        {
            outputs = (news ?? []).Select(store.ToOutput).ToArray();
        }
        catch (Exception e)
        {
            var isWallBase = (news ?? []).Concat(deletes ?? []).Any(x => x.ObjectType is PeldatroObjectType.Wall or PeldatroObjectType.Slab or PeldatroObjectType.SquareColumn);
            await Clients.Caller.SendAsync("Error", e.GetBaseException().Message, isWallBase);
            return;
        }

        foreach (var output in outputs)
        {
            store.Shapes[output.Id] = output;
        }

        var deleted = (deletes ?? []).Where(d => store.Shapes.ContainsKey(d.Id)).Select(d => store.Shapes[d.Id]).ToArray();
        foreach (var output in deleted)
        {
            store.Shapes.Remove(output.Id);
        }

        await Clients.All.SendAsync("ChangeShapes", commitId, commitType, from, outputs, deleted);
    }

    /// <summary>
    /// The building's shapes take the place of the last one's.
    /// </summary>
    public async Task SwitchBuildingAsync(long currentBuildingId, long switchBuildingId)
    {
        var old = store.Shapes.Values.ToArray();
        store.CurrentBuilding = switchBuildingId;
        await Clients.Caller.SendAsync("DeleteShapes", old);
        await Clients.Caller.SendAsync("NewShapes", store.Shapes.Values.ToArray());
    }

    /// <summary>
    /// Copies the shapes of the named building's source floors onto the destination floors of the
    /// open one, with new ids, and pushes the copies.
    /// </summary>
    public async Task ImportBuildingAsync(ImportBuildingInputDTO import)
    {
        var source = store.Buildings.GetValueOrDefault(import.BuildingId)?.Values.OfType<SketchBaseOutputDto>().ToList() ?? [];
        var copies = new List<IShapeOutput>();
        foreach (var floor in import.CopyTypicalFloors ?? [])
        {
            foreach (var shape in source.Where(s => s.TypicalFloorId == floor.SrcTypicalFloorId))
            {
                var copy = shape.DeepClone();
                copy.Id = store.NextId();
                copy.BuildingId = store.CurrentBuilding;
                copy.TypicalFloorId = floor.DestinationTypicalFloorId;
                copy.TypicalFloorName = floor.DestinationTypicalFloorName;
                copy.Segments = store.SegmentsOf(copy);
                store.Shapes[copy.Id] = copy;
                copies.Add(copy);
            }
        }

        await Clients.Caller.SendAsync("NewShapes", copies.ToArray());
    }
}

public class SolidHub(ShapeStore store) : Hub
{
    public IShapeOutput[] GetListAsync() => store.Shapes.Values.Where(s => s is ISolid).ToArray();

    public async Task CommitAsync(Guid commitId, IShapeInput input)
    {
        var output = store.ToOutput(input);
        store.Shapes[output.Id] = output;
        await Clients.All.SendAsync("OnSaveSolids", new[] { output });
    }

    public async Task SwitchBuildingAsync(long currentBuildingId, long switchBuildingId)
    {
        store.CurrentBuilding = switchBuildingId;
        await Clients.Caller.SendAsync("OnSaveSolids", GetListAsync());
    }
}
