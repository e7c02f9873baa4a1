/*
 * Draws shapes into the Rhino document and loads the render materials their segments use.
 * DrawAsync turns each segment into geometry, builds its attributes through
 * GetObjectAttributesAsync, and either adds it directly through AddRhinoObject or gathers it for
 * CopyFloors. CopyFloors turns the gathered geometry into one instance definition placed once per
 * physical floor. Materials are resolved by name from the _renderMaterials cache, then from the
 * document, and only then written to or downloaded into a cache file. Every added object is
 * recorded in RhinoObjectMap (object guid to shape id) and RenderObjectMap (shape id to objects),
 * which other code reads.
 */
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Geometry;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI;
using Peldatro.Plugin.UI.UserControls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.Copy;
using Peldatro.Solid.Application.Contracts.Dtos.Cladding;
using Peldatro.Solid.Application.Contracts.Dtos.LinearComponent;
using Newtonsoft.Json;
using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.Render;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Brep = Rhino.Geometry.Brep;
using Material = Rhino.DocObjects.Material;

namespace Peldatro.Plugin.Graphics;

public partial class Workspace
{
    /// <summary>
    /// 构件绘图
    /// 实例化需要复制，不实例化需要绘制多个
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="copy"></param>
    /// <returns></returns>
    public async Task DrawAsync(IShapeOutput shape, bool copy = true)
    {
        try
        {
            // Subscribers are notified before any checks, so they also see shapes that are later
            // skipped or that fail.
            OnDraw?.Invoke(shape);
            // Only sketch shapes can be locked; every other shape type keeps isLock false.
            var isLock = false;
            if (shape is SketchBaseOutputDto sketch)
            {
                //锁层
                var copies = Shapes.OfType<CopyOutputDTO>()
                    .Where(x => x.TypicalFloorId == sketch.TypicalFloorId).ToList();
                // Copies and sources are compared only within the sketch's own typical floor.
                var sources = Shapes.OfType<SourceOutputDTO>()
                    .Where(x => x.TypicalFloorId == sketch.TypicalFloorId).ToList();
                
                // The sketch is locked when an active copy region holds it and no source region
                // has it InOrOnRegion but not InRegion. A sketch fully inside a source region
                // therefore still locks.
                isLock = copies.Any(x => x.IsActivate && sketch.InOrOnRegion(x.Region))
                         && !sources.Any(x => sketch.InOrOnRegion(x.Region) && !sketch.InRegion(x.Region));
            }

            // isNeedCopy decides between adding each segment now and building one instance
            // definition repeated per physical floor. stair selects the four-argument CopyFloors
            // overload.
            var isNeedCopy = IsNeedCopy(shape, copy, out var stair, out var floorNum);
            // A shape with no segments is neither drawn nor added to Shapes.
            if (shape.Segments != null && shape.Segments.Any())
            {
                //存储（geometry+attribute）集合，方便复制多物理层使用
                var geometryAttributes = new List<(GeometryBase geometry, ObjectAttributes attributes)>();
                
                foreach (var segment in shape.Segments)
                {
                    // Missing or invalid geometry is still drawn when the segment carries text or
                    // hatch data of its own.
                    if (segment.Geometry == null || !segment.Geometry.IsValid)
                    {
                        if (segment.PeldatroText == null && segment.PeldatroHatch == null)
                        {
                            Log.Information("无效图形");
                            continue;
                        }
                    }

                    // The attributes are awaited before taking the lock, because C# does not allow
                    // await inside a lock block. With definition set, GetLayer receives the flag
                    // used for instance-definition content.
                    var attributes =
                        await GetObjectAttributesAsync(segment, shape.Id, definition: isNeedCopy);

                    // Locking on RhinoDoc keeps the table lookups, additions and map updates of
                    // concurrent DrawAsync calls from interleaving.
                    lock (RhinoDoc)
                    {
                        GeometryBase geometry;
                        if (segment.HatchPattern != null)
                        {
                            // Hatch patterns are matched by name, so a pattern already in the
                            // document is reused rather than added again.
                            var hatchPattern = RhinoDoc.HatchPatterns.FindName(segment.HatchPattern.Name);
                            var index = hatchPattern != null
                                ? hatchPattern.Index
                                : RhinoDoc.HatchPatterns.Add(segment.HatchPattern);
                            // When CreateHatch returns null, only this segment is dropped; the
                            // remaining segments are still drawn.
                            geometry = CreateHatch(segment.Geometry, index, segment.Scale);
                            if (geometry == null)
                            {
                                Log.Information("无效图形");
                                continue;
                            }
                        }
                        else if (segment.PeldatroHatch != null)
                        {
                            var hatchPattern = RhinoDoc.HatchPatterns.FindName(segment.PeldatroHatch.HatchPattern.Name);
                            var index = hatchPattern != null
                                ? hatchPattern.Index
                                : RhinoDoc.HatchPatterns.Add(segment.PeldatroHatch.HatchPattern);
                            geometry = CreateHatch(segment.PeldatroHatch.Curves, index, segment.Scale);
                            if (geometry == null)
                            {
                                Log.Information("无效图形");
                                continue;
                            }
                        }
                        else
                        {
                            // Reached only when geometry is valid or text data is present, because
                            // segments with neither were skipped earlier.
                            geometry = segment.Geometry ?? segment.PeldatroText.GetTextEntity();
                        }

                        geometryAttributes.Add((geometry, attributes));
                        
                        
                        if (!isNeedCopy)
                        {
                            // Directly drawn objects take the sketch lock state and the segment's
                            // group flag. Objects in the copy branch ignore both.
                            AddRhinoObject(geometry, attributes, shape.Id, segment.CreateGroup, isLock);
                        }
                    }
                }

                if (isNeedCopy)
                {
                    if (stair)
                    {
                        // For stair railings, CopyFloors leaves out two physical floors and
                        // numbers instances from the railing's floor.
                        CopyFloors(shape, geometryAttributes, 2, floorNum);
                    }
                    else
                    {
                        CopyFloors(shape, geometryAttributes,floorNum);
                    }
                }

                // Only the first shape with a given Id is stored, although its geometry is drawn
                // again on every call.
                if (Shapes.All(x => shape.Id != x.Id))
                {
                    Shapes.Add(shape);
                    // The new-facade event fires only for facade shapes drawn with copy enabled.
                    if (shape is FacadeOutputDTO && copy)
                    {
                        Events.NewFacade(shape);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Every exception is logged at Information level and swallowed, so callers never see a
            // failed draw. Objects added before the failure stay in the document.
            Log.Information(e.ToString());
        }
    }
    
    /// <summary>
    /// Adds a 500-unit line from the middle of each face's parameter domain along the face normal.
    /// For a face whose domains are [0,10] and [0,4], the line starts at (5,2).
    /// </summary>
    private void DrawNormal(Brep brep)
    {
        foreach (var p in brep.Faces)
        {
            // Midpoints are taken in parameter space, which need not be the geometric centre of a
            // trimmed face.
            var interval1 = p.Domain(0);
            var interval2 = p.Domain(1);
            double mid1 = (interval1.Min + interval1.Max) / 2;
            double mid2 = (interval2.Min + interval2.Max) / 2;
            var normal = p.NormalAt(mid1, mid2);
            var point = p.PointAt(mid1, mid2);
            var curve = new LineCurve(point, point + (normal * 500));
            RhinoDoc.Objects.Add(curve);
        }
    }

    /// <summary>
    /// 三参数，复制一个标准层所表达的所有物理层
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="geometryAttributes"></param>
    /// <param name="floorNum"></param>
    private void CopyFloors(IShapeOutput shape, IEnumerable<(GeometryBase geometry, ObjectAttributes attributes)> geometryAttributes, int floorNum)
    {
        if (geometryAttributes.Any())
        {
            // The shape must implement ISolid, because its TypicalFloorId selects the floor data
            // that gives the floor count and height.
            var floorData = Navigations.Floorlist.FirstOrDefault(x => x.Id == (shape as ISolid).TypicalFloorId);
            var floorCount = floorData.PhysicalFloors.Count;
            var height = floorData.Height;
            var id = shape.Id.ToString();
            // The definition is named after the shape id, so redrawing a shape deletes its old
            // definition before the new one is added under that name.
            var instanceDefinition = RhinoDoc.InstanceDefinitions.Find(id);
            if (instanceDefinition != null)
            {
                RhinoDoc.InstanceDefinitions.Delete(instanceDefinition);
            }

            // A fresh list is registered for the shape id, and each instance placed below is
            // collected in it.
            RenderObjectMap.Add(shape.Id, new List<RhinoObject>());
            // The definition's base point is the world origin, so each instance keeps the
            // segments' own coordinates plus its translation.
            var index = RhinoDoc.InstanceDefinitions.Add(id, "copy", new Point3d(0, 0, 0),
                geometryAttributes.Select(x => x.geometry), geometryAttributes.Select(x => x.attributes));

            for (var i = 0; i < floorCount; i++)
            {
                // Instance i is raised by i storeys. With three physical floors of height 3000 and
                // floorNum 2, the instances sit at 0, 3000 and 6000 on layers 2f, 3f and 4f.
                var transform = Transform.Translation(Vector3d.ZAxis * height * i);
                var guid = RhinoDoc.Objects.AddInstanceObject(index, transform,
                    GetObjectAttributesAsync(shape.Segments.Last(), shape.Id, $"{floorNum + i}f").Result);
                RenderObjectMap[shape.Id].Add(RhinoDoc.Objects.FindId(guid));
                RhinoObjectMap.Add(guid, shape.Id);
            }
        }
    }
    
    /// <summary>
    /// 四参数。复制一个标准层所表达的部分物理层
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="geometryAttributes"></param>
    /// <param name="reduceCount"></param>
    /// <param name="floorNum"></param>
    private void CopyFloors(IShapeOutput shape, IEnumerable<(GeometryBase geometry, ObjectAttributes attributes)> geometryAttributes, int reduceCount, int floorNum)
    {
        if (geometryAttributes.Any())
        {
            var floorData = Navigations.Floorlist.FirstOrDefault(x => x.Id == (shape as ISolid).TypicalFloorId);
            // reduceCount floors are removed from the count. For a stair railing on a typical
            // floor with four physical floors, reduceCount 2 leaves two instances.
            var floorCount = floorData.PhysicalFloors.Count - reduceCount;
            var height = floorData.Height;
            var id = shape.Id.ToString();
            var instanceDefinition = RhinoDoc.InstanceDefinitions.Find(id);
            if (instanceDefinition != null)
            {
                RhinoDoc.InstanceDefinitions.Delete(instanceDefinition);
            }

            RenderObjectMap.Add(shape.Id, new List<RhinoObject>());
            var index = RhinoDoc.InstanceDefinitions.Add(id, "copy", new Point3d(0, 0, 0),
                geometryAttributes.Select(x => x.geometry), geometryAttributes.Select(x => x.attributes));

            for (var i = 0; i < floorCount; i++)
            {
                var transform = Transform.Translation(Vector3d.ZAxis * height * i);
                var guid = RhinoDoc.Objects.AddInstanceObject(index, transform,
                    GetObjectAttributesAsync(shape.Segments.First(), shape.Id, $"{floorNum + i}f").Result);
                RenderObjectMap[shape.Id].Add(RhinoDoc.Objects.FindId(guid));
                RhinoObjectMap.Add(guid, shape.Id);
            }
        }
    }

    /// <summary>
    /// Copying needs an ISolid shape, copy set true, and a typical floor that covers more than one
    /// physical floor. stair railings follow their own rule.
    /// </summary>
    private bool IsNeedCopy(IShapeOutput shape, bool copy, out bool stair, out int floorNum)
    {
        if (shape is ISolid solid && copy)
        {
            // 这是一个硬编码
            if (shape is SolidRailingOutputDto && (solid as SolidRailingOutputDto).SpecialType.Equals("stair"))
            {
                // A stair railing that fails its own test returns false and does not fall back to
                // the general typical-floor test.
                if (StairRailingIsNeedCopy(solid.TypicalFloorId, solid.PhysicalFloorId, out floorNum))
                {
                    stair = true;
                    return true;
                }
            }
            else
            {
                if (IsNeedCopy(solid.TypicalFloorId, out floorNum))
                {
                    stair = false;
                    return true;
                }
            }
        }

        // Every path that does not copy resets both out values to zero and false.
        floorNum = 0;
        stair = false;
        return false;
    }
    
    private bool IsNeedCopy(long typicalFloorId, out int floorNum)
    {
        // Typical floor id 0 means the shape is not tied to a typical floor, so it is drawn once.
        if (typicalFloorId == 0)
        {
            floorNum = 0;
            return false;
        }
        
        var floor = Navigations.Floorlist.First(x => x.Id == typicalFloorId);
        
        // floorNum is the number of the first physical floor, which is the start of the layer
        // names the copies use.
        floorNum = floor.PhysicalFloors.First().Number;
        
        // A single physical floor needs no instances, so its shape is drawn directly.
        return floor.PhysicalFloors.Count > 1;
    }

    private bool StairRailingIsNeedCopy(long typicalFloorId, long physicalFloorId, out int floorNum)
    {
        floorNum = 0;
        var floor = Navigations.Floorlist.FirstOrDefault(x => x.Id == typicalFloorId);
        if (floor == null)
        {
            return false;
        }

        // Only a railing on the second physical floor (index 1) of a typical floor with more than
        // two physical floors is copied. For floors 3f, 4f, 5f and 6f with the railing on 4f,
        // floorNum is 4 and CopyFloors places two instances, on 4f and 5f.
        if (floor.PhysicalFloors.Count > 2 &&
            Array.IndexOf(floor.PhysicalFloors.Select(x => x.Id).ToArray(), physicalFloorId) == 1)
        {
            floorNum = floor.PhysicalFloors[1].Number;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true when the id is the first physical floor of any typical floor that has more than
    /// two physical floors.
    /// </summary>
    private bool IsStairRailingOnFirstFloor(long physicalFloorId)
    {
        var floors = Navigations.Floorlist;
        var result = false;
        foreach (var floor in floors)
        {
            // The loop continues after a match, but the result only ever changes from false to
            // true.
            if (floor.PhysicalFloors.Count > 2)
            {
                if (physicalFloorId == floor.PhysicalFloors[0].Id)
                {
                    result = true;
                }
            }
        }

        return result;
    }

    public void AddRhinoObject(GeometryBase geometry, ObjectAttributes objectAttributes, long id, bool createGroup,
        bool isLock)
    {
        // Objects are found again by guid so that the document's own RhinoObject is what gets
        // stored in the maps.
        var guid = RhinoDoc.Objects.Add(geometry, objectAttributes);
        var rhinoObject = RhinoDoc.Objects.FindId(guid);
        if (rhinoObject == null)
        {
            // When lookup fails, the object is left out of both maps and out of any group.
            Log.Error("添加图形失败");
            return;
        }

        RhinoObjectMap.Add(guid, id);
        // RenderObjectMap gathers every object of one shape id, from direct adds here and from
        // CopyFloors.
        if (RenderObjectMap.ContainsKey(id))
        {
            RenderObjectMap[id].Add(rhinoObject);
        }
        else
        {
            RenderObjectMap.Add(id, new List<RhinoObject> { rhinoObject });
        }

        if (createGroup)
        {
            // A shape's group is named by its id. The first grouped segment creates the group from
            // every object already mapped to that id, including segments that did not ask for a
            // group. Later segments join one at a time.
            var name = id.ToString();
            var group = RhinoDoc.Groups.FindName(name);
            if (group is null)
            {
                RhinoDoc.Groups.Add(name, RenderObjectMap[id].Select(x => x.Id));
            }
            else
            {
                RhinoDoc.Groups.AddToGroup(group.Index, rhinoObject.Id);
            }
        }
    }

    // 在图纸中，创建材质
    private Material GetMaterial(RenderMaterial renderMaterial)
    {
        // simulated 方法，是把一个 PBR (Physically Based Rendering) 材质，转化为一个 Rhino 默认材质。
        // RhinoDoc 中，需要 Material 类型来进行 geo 的材质渲染， 所以这里需要取得一个 simulated
        // 默认材质，能应用到 geo 上。
        var newMaterial = renderMaterial.SimulatedMaterial();
        // The simulated material is added to the document, and the document's copy is returned, so
        // its Id refers to a table entry.
        var index = RhinoDoc.Materials.Add(newMaterial);
        return RhinoDoc.Materials.FindIndex(index);
    }

    public async Task<(Material material, bool setFace)> GetBrepMaterialAsync(Brep brep)
    {
        // A material is added to the document table on every call, even when no face ends up using
        // it.
        var material = new Material();
        var index = RhinoDoc.Materials.Add(material);
        material = RhinoDoc.Materials[index];
        var setFace = false;
        
        for (var i = 0; i < brep.Faces.Count; i++)
        {
            // Per-face cladding data is read from brep user strings keyed by face index ("0", "1",
            // ...), each holding a JSON CladdingMaterial.
            var claddingMaterialStr = brep.GetUserString(i.ToString());
            if (!string.IsNullOrEmpty(claddingMaterialStr))
            {
                var claddingMaterial = JsonConvert.DeserializeObject<Peldatro.Geometry.Material.CladdingMaterial>(claddingMaterialStr);
                if (!string.IsNullOrEmpty(claddingMaterial.MaterialUrl))
                {
                    var renderMaterial = await LoadMaterialFromUrlAsync(claddingMaterial.MaterialUrl, claddingMaterial.MaterialName);
                    if (renderMaterial != null)
                    {
                        var faceMaterial = GetMaterial(renderMaterial);
                        // Passing true asks for a channel to be added for the face material when
                        // the object material has none for it. The face then points at that
                        // channel.
                        var channelIndex = material.MaterialChannelIndexFromId(faceMaterial.Id, true);
                        brep.Faces[i].MaterialChannelIndex = channelIndex;
                        setFace = true;
                    }
                }
            }
        }

        // setFace tells the caller whether any face got a channel, and so whether the material is
        // worth committing and assigning.
        return (material, setFace);
    }

    private async Task<ObjectAttributes> GetObjectAttributesAsync(Segment segment, long id, string floorName = null,
        bool definition = false)
    {
        // The layer depends on floorName for copied instances and on definition for content inside
        // an instance definition.
        var layer = GetLayer(segment, floorName, definition);
        var attribute = new ObjectAttributes { LayerIndex = layer.Index };
        var geometry = segment.Geometry;
        //材质
        if (geometry is Brep brep)
        {
            // Brep material sources are tried in order: a material file URL, then embedded
            // material bytes with a name, then per-face cladding strings. Only the first that
            // applies is used.
            if(!segment.MaterialFileUrl.IsNullOrEmpty())
            {
                var renderMaterial = await LoadMaterialFromUrlAsync(segment.MaterialFileUrl, segment.MaterialName);
                if(renderMaterial != null)
                {
                    attribute.RenderMaterial = renderMaterial;
                    attribute.MaterialSource = ObjectMaterialSource.MaterialFromObject;
                }
            }
            else if (segment.MaterialContent != null && !segment.MaterialName.IsNullOrEmpty())
            {
                var renderMaterial = GetRenderMaterial(segment.MaterialContent, segment.MaterialName);
                if (renderMaterial != null)
                {
                    attribute.RenderMaterial = renderMaterial;
                    attribute.MaterialSource = ObjectMaterialSource.MaterialFromObject;
                }
            }
            else
            {
                var materialItem = await GetBrepMaterialAsync(brep);
                // The material changes are committed only when some face was assigned. Otherwise
                // the object keeps its default material source.
                if (materialItem.setFace == true)
                {
                    materialItem.material.CommitChanges();
                    attribute.MaterialIndex = materialItem.material.Index;
                    attribute.MaterialSource = ObjectMaterialSource.MaterialFromObject;
                }
            }
        }
        else
        {
            // Non-brep geometry such as curves, hatches and text takes colour, plot weight and
            // linetype from its layer. Breps keep the defaults here.
            attribute.ColorSource = ObjectColorSource.ColorFromLayer;
            attribute.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromLayer;
            attribute.LinetypeSource = ObjectLinetypeSource.LinetypeFromLayer;
        }

        attribute.DisplayOrder = segment.DisplayOrder;
        // The shape id is stored on the object as user string "Id", so objects can be traced back
        // to their shape.
        attribute.SetUserString("Id", id.ToString());

        return attribute;
    }

    private static string GetMaterialFilePath(string materialName)
    {
        // Material files are cached as name.rmtl under the local application data folder in a
        // PeldatroCloud subfolder.
        string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
        string cacheFolderPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(folderPath, "PeldatroCloud"));
        string filePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(cacheFolderPath, materialName + ".rmtl"));
        string basePrefix = cacheFolderPath.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                            + System.IO.Path.DirectorySeparatorChar;
        // A name whose full path falls outside the cache folder, for example "..\other", gives
        // null, and callers then skip writing or loading the file.
        return filePath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase) ? filePath : null;
    }

    private async Task DownloadFileAsync(string path, string materialName)
    {
        // The download runs on a thread-pool thread, so callers awaiting it are not held up while
        // WebClient blocks.
        await Task.Run(() =>
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    string filePath = GetMaterialFilePath(materialName);
                    if (filePath == null)
                    {
                        // The exception is caught just below, so an invalid name is logged and
                        // cached like a failed download.
                        throw new ArgumentException("Invalid material name", nameof(materialName));
                    }
                    webClient.DownloadFile(path, filePath);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                Log.Error(path);
                Log.Error("材质" + materialName + "未找到");
                // Caching null makes later lookups of this name report it as found and return null
                // without downloading again.
                _renderMaterials.Add(materialName, null);
            }
        });
    }

    // 从网站上加载材质
    private async Task<RenderMaterial> LoadMaterialFromUrlAsync(string materialFileUrl, string materialName)
    {

        // A cached entry, or a document material with this name, is returned without any network
        // access, even when the cached value is null.
        var renderMaterial = GetRenderMaterial(materialName, out var get);
        
        if (get)
        {
            return renderMaterial;
        }

        // Prefix is joined to "user" with exactly one slash. With Prefix "/api" or "/api/" the
        // path becomes GatewayHost + "/api/user" + materialFileUrl.
        var path = PeldatroCommunication.GatewayHost + PeldatroCommunication.Prefix + (PeldatroCommunication.Prefix.EndsWith("/") ? "user" : "/user") + materialFileUrl;

        await DownloadFileAsync(path, materialName);

        var fileName = GetMaterialFilePath(materialName);
        // A failed download, or a name rejected by GetMaterialFilePath, yields null here.
        if (fileName == null || !System.IO.File.Exists(fileName))
        {
            return null;
        }
        var renderContent = RenderContent.LoadFromFile(fileName);
        // The file only carries content into RenderContent.LoadFromFile and is deleted right after
        // loading.
        System.IO.File.Delete(fileName);
        if (renderContent is RenderMaterial material)
        {
            if (RhinoDoc.RenderMaterials.Add(material))
            {
                // Only materials the document accepted are cached by name, so a rejected material
                // is loaded again on the next call.
                _renderMaterials.Add(materialName, material);
                return material;
            }
        }
        return null;
    }

    private RenderMaterial GetRenderMaterial(byte[] materialContent, string materialName)
    {

        // The embedded bytes are used only when no material with this name is cached or in the
        // document, so the first material under a name wins.
        var renderMaterial = GetRenderMaterial(materialName, out var get);
        
        if (get)
        {
            return renderMaterial;
        }
        
        string filePath = GetMaterialFilePath(materialName);
        if (filePath == null)
        {
            return null;
        }

        // 将materialContent字节数组保存到文件
        System.IO.File.WriteAllBytes(filePath, materialContent);

        var renderContent = RenderContent.LoadFromFile(filePath);
        System.IO.File.Delete(filePath);
        if (renderContent is RenderMaterial material)
        {
            // This path does not add to _renderMaterials. Later calls find the material through
            // the document name search instead.
            if (RhinoDoc.RenderMaterials.Add(material))
            {
                return material;
            }
        }

        return null;
    }

    private RenderMaterial GetRenderMaterial(string materialName, out bool get)
    {
        // A null or empty name is never looked up and reports not found.
        if (materialName.IsNullOrEmpty())
        {
            get = false;
            return null;
        }
        // A hit in the cache also covers names that were cached with null after a failed download.
        if (_renderMaterials.TryGetValue(materialName, out var material))
        {
            get = true;
            return material;
        }

        // 在RhinoDoc的所有渲染材质中查找是否存在指定名称的材质
        material = RhinoDoc.RenderMaterials
            .FirstOrDefault(x => x.Name == materialName);

        if(material != null)
        {
            get = true;
            return material;
        }

        get = false;
        return null;
    }

    /// <summary>
    /// 获取图案
    /// </summary>
    /// <param name="hatchPattern"></param>
    /// <returns></returns>
    private int GetHatchPatternIndex(HatchPattern hatchPattern)
    {
        // Patterns are reused by name, the same find-or-add done inline in DrawAsync.
        var p = RhinoDoc.HatchPatterns.FindName(hatchPattern.Name);
        if (p != null)
        {
            return p.Index;
        }
        return RhinoDoc.HatchPatterns.Add(hatchPattern);
    }
    
    /// <summary>
    /// 图形是否实例化
    /// </summary>
    private bool IsDiplayInstance()
    {
        // Display modes 0 and 1 show no instances; any other value of _currentSolidCheck does.
        switch (_currentSolidCheck)
        {
            case 0:
            case 1:
                return false;
        }

        return true;
    }
    
    /// <summary>
    /// 当前可见的物理层名称
    /// </summary>
    /// <param name="floorName"></param>
    /// <returns></returns>
    private bool IsFloorVisible(string floorName)
    {
        // Names with no "f" other than "top" and "basement", and any name containing "definition",
        // are always visible. So are floor names when the mode is not 0 or 1.
        if (!(floorName.Contains("f") || floorName is "top" or "basement") || floorName.Contains("definition"))
        {
            return true;
        }

        switch (_currentSolidCheck)
        {
            case 0://当前楼层
                // In mode 0, a name such as "3f" is visible only when it is among the current
                // typical floor's display names.
                var floors = GetDisplayPhysicalFloorNames(CurrentTypicalFloor);
                if (floors.Contains(floorName))
                {
                    return true;
                }
                return false;
            case 1://当前及其以下所有标准层
                var currentFloors = Peldatro.Plugin.UI.UserControls.Navigations.GetCurrentAndDownFloors();
                // In mode 1, the display names of the current typical floor and every floor below
                // it are combined into one list before the lookup.
                floors = currentFloors.SelectMany(x => GetDisplayPhysicalFloorNames(x)).ToArray();
                if (floors.Contains(floorName))
                {
                    return true;
                }
                return false;
            case 2://整栋楼
                return true;   
        }

        return true;
    }
}
