/*
 * Handles the cladding and opening-frame editing commands raised from the shape property window,
 * for this part of Workspace. The event handler switches on a command name and takes the shape
 * from the first payload item. Most commands first await PrepareEditCladdingAsync, then fetch the
 * edited Brep with GetEditCladdingObject, and run a surface command against RhinoDoc only if that
 * Brep exists. PrepareEditCladdingAsync works on a copy of the shape with a fresh server-issued
 * id. It builds the edit layer only while CladdingEditView is null. EditOpen also stores the frame
 * in _editOpeningFrame, which the prepare step falls back to, and then redraws the frame's
 * openings on their own layer.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.Graphics.Commands.Surface;
using Peldatro.Plugin.Graphics.Views;
using Peldatro.Plugin.UI.ViewModel;
using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.UI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Peldatro.Plugin.Graphics;

public partial class Workspace
{
    /// <summary>
    /// Resolves the output shape for the given input, replaces it with a copy under a new id, and
    /// builds the edit view and layer. It returns early when no shape can be resolved.
    /// </summary>
    private async Task PrepareEditCladdingAsync(IShapeInput shapeInput)
    {
        // Matches on Id only. If several shapes share the id, the first one in Shapes is used.
        IShapeOutput shapeOutput = Shapes.FirstOrDefault((IShapeOutput x) => x.Id == shapeInput.Id);
        if (shapeOutput == null)
        {
            // The fallback does not check the id, so any frame stored earlier by the EditOpen
            // command is used. It stays null if EditOpen has not run yet.
            shapeOutput = _editOpeningFrame;
        }

        if (shapeOutput != null)
        {
            // Each type test below swaps shapeOutput for a new DTO of the same type. The edit view
            // then shows a copy, and the shape held in Shapes is left as it is.
            if (shapeOutput is Peldatro.Solid.Application.Contracts.Dtos.Cladding.InnerCladdingOutputDTO innerCladding)
            {
                // The id comes from a server call that asks for one id, and First() takes it, so
                // an empty reply throws here. Segments and Body go through DeepClone, so geometry
                // edits on the copy do not reach the source. Floor, building and creator metadata
                // are assigned as they are.
                Peldatro.Solid.Application.Contracts.Dtos.Cladding.InnerCladdingOutputDTO innerCladdingOutputDTO = new Peldatro.Solid.Application.Contracts.Dtos.Cladding.InnerCladdingOutputDTO
                {
                    Id = (await Peldatro.Common.PeldatroClientCommunication.HttpGetAsync<List<long>>("/sketch/Ids/nextId/1")).First(),
                    Segments = shapeOutput.Segments.Select((Segment x) => x.DeepClone()).ToList(),
                    Body = innerCladding.Body.DeepClone(),
                    PhysicalFloorId = innerCladding.PhysicalFloorId,
                    PhysicalFloorName = innerCladding.PhysicalFloorName,
                    BuildingId = innerCladding.BuildingId,
                    CreateBy = innerCladding.CreateBy,
                    CreateTime = innerCladding.CreateTime,
                    TypicalFloorId = innerCladding.TypicalFloorId,
                    ObjectType = innerCladding.ObjectType
                };
                shapeOutput = innerCladdingOutputDTO;
            }

            // Same copy pattern as the inner cladding branch: one new id from the server, with
            // deep-cloned Segments and Body.
            if (shapeOutput is Peldatro.Solid.Application.Contracts.Dtos.Cladding.OuterCladdingOutputDTO outerCladding)
            {
                Peldatro.Solid.Application.Contracts.Dtos.Cladding.OuterCladdingOutputDTO outerCladdingOutputDTO = new Peldatro.Solid.Application.Contracts.Dtos.Cladding.OuterCladdingOutputDTO
                {
                    Id = (await Peldatro.Common.PeldatroClientCommunication.HttpGetAsync<List<long>>("/sketch/Ids/nextId/1")).First(),
                    Segments = shapeOutput.Segments.Select((Segment x) => x.DeepClone()).ToList(),
                    Body = outerCladding.Body.DeepClone(),
                    PhysicalFloorId = outerCladding.PhysicalFloorId,
                    PhysicalFloorName = outerCladding.PhysicalFloorName,
                    BuildingId = outerCladding.BuildingId,
                    CreateBy = outerCladding.CreateBy,
                    CreateTime = outerCladding.CreateTime,
                    TypicalFloorId = outerCladding.TypicalFloorId,
                    ObjectType = outerCladding.ObjectType
                };
                shapeOutput = outerCladdingOutputDTO;
            }

            // Same copy pattern again for facades, with a separate id request per copy.
            if (shapeOutput is Peldatro.Solid.Application.Contracts.Dtos.Cladding.FacadeOutputDTO facade)
            {
                Peldatro.Solid.Application.Contracts.Dtos.Cladding.FacadeOutputDTO facadeOutputDTO = new Peldatro.Solid.Application.Contracts.Dtos.Cladding.FacadeOutputDTO
                {
                    Id = (await Peldatro.Common.PeldatroClientCommunication.HttpGetAsync<List<long>>("/sketch/Ids/nextId/1")).First(),
                    Segments = shapeOutput.Segments.Select((Segment x) => x.DeepClone()).ToList(),
                    Body = facade.Body.DeepClone(),
                    PhysicalFloorId = facade.PhysicalFloorId,
                    PhysicalFloorName = facade.PhysicalFloorName,
                    BuildingId = facade.BuildingId,
                    CreateBy = facade.CreateBy,
                    CreateTime = facade.CreateTime,
                    TypicalFloorId = facade.TypicalFloorId,
                    ObjectType = facade.ObjectType
                };
                shapeOutput = facadeOutputDTO;
            }

            // This is the branch usually taken when the shape came from the _editOpeningFrame
            // fallback.
            if (shapeOutput is Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameOutputDTO openingFrame)
            {
                // Only Segments and SplitBody go through DeepClone. OriginalBody, BaseCurve, Plane
                // and the SideOpens and SlideOpens lists are assigned directly from the source
                // frame.
                Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameOutputDTO openingFrameOutputDTO = new Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameOutputDTO
                {
                    Id = (await Peldatro.Common.PeldatroClientCommunication.HttpGetAsync<List<long>>("/sketch/Ids/nextId/1")).First(),
                    Segments = shapeOutput.Segments.Select((Segment x) => x.DeepClone()).ToList(),
                    SplitBody = openingFrame.SplitBody.DeepClone(),
                    BuildingId = openingFrame.BuildingId,
                    CreateBy = openingFrame.CreateBy,
                    CreateTime = openingFrame.CreateTime,
                    FireRatingTypeName = openingFrame.FireRatingTypeName,
                    FrameWidth = openingFrame.FrameWidth,
                    Index = openingFrame.Index,
                    RefCount = openingFrame.RefCount,
                    MaterialName = openingFrame.MaterialName,
                    OriginalBody = openingFrame.OriginalBody,
                    RefObjectId = openingFrame.RefObjectId,
                    RefObjectType = openingFrame.RefObjectType,
                    SerialNumber = openingFrame.SerialNumber,
                    SideOpens = openingFrame.SideOpens,
                    SlideOpens = openingFrame.SlideOpens,
                    BaseCurve = openingFrame.BaseCurve,
                    Plane = openingFrame.Plane
                };
                shapeOutput = openingFrameOutputDTO;
            }
        }

        // Reached when the id is not in Shapes and no opening frame has been stored.
        if (shapeOutput == null)
        {
            return;
        }

        // Setup happens only while no edit view exists. With a view already open, the method ends
        // here and the edit layer is not rebuilt.
        if (CladdingEditView == null)
        {
            RhinoView claddingEdtiView = CreateViewForEditCladding();
            // Clears any edit layer left from an earlier session. Its objects are removed first so
            // the layer is empty when deleted. The LayerMap entry is dropped so the layer can be
            // registered again.
            Layer layer2 = RhinoDoc.Layers.FirstOrDefault((Layer x) => x.Name == _editCladdingLayerName);
            if (layer2 != null)
            {
                RhinoObject[] objects = RhinoDoc.Objects.FindByLayer(layer2);
                RhinoDoc.Objects.RemoveRange(objects);
                RhinoDoc.Layers.Delete(layer2);
                LayerMap.Remove(_editCladdingLayerName);
            }

            // Passes the original input id along with the copied output, whose own id is the newly
            // issued one.
            await CreateEditCladdingAsync(shapeInput.Id, shapeOutput);
            // Switches the display mode through a Rhino command script. With echo off, the command
            // is not echoed to the command line.
            RhinoApp.RunScript("SetDisplayMode 使用中的 渲染模式", echo: false);
        }
    }

    /// <summary>
    /// Returns the first object on the edit-cladding layer when it is a BrepObject, and also stores
    /// it in EditingBrepObject. It returns null if the layer is missing or empty, or if its first
    /// object is not a Brep; objects after the first are never inspected.
    /// </summary>
    public BrepObject GetEditCladdingObject()
    {
        Layer layer = RhinoDoc.Layers.FirstOrDefault((Layer x) => x.Name == _editCladdingLayerName);
        if (layer != null)
        {
            RhinoObject[] rhinoObjects = RhinoDoc.Objects.FindByLayer(layer);
            if (rhinoObjects.Any())
            {
                if (rhinoObjects.FirstOrDefault() is BrepObject brepObject)
                {
                    EditingBrepObject = brepObject;
                    return brepObject;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Dispatches property-window commands by name, where arg1 is the name and arg2 the payload
    /// with the shape first. Names not listed here are ignored. The method is async void, so
    /// callers cannot await it.
    /// </summary>
    private async void Events_OnShapePropertyWindowEventTrigered(string arg1, object[] arg2)
    {
        switch (arg1)
        {
            // Opens the property panel for an opening frame input without preparing any edit view.
            case "EditSplit":
                {
                    object arg5 = arg2.FirstOrDefault();
                    if (arg5 == null)
                    {
                        break;
                    }

                    // Payloads of any other type fall through and nothing happens.
                    if (arg5 is Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameInputDTO openingFrameInput)
                    {
                        // Panel work is marshalled to the UI thread because this handler may
                        // resume on another thread after an await.
                        Rhino.RhinoApp.InvokeOnUiThread((Action)delegate
                        {
                            Guid panelId = typeof(PropertyPanelHost).GUID;
                            Rhino.UI.Panels.OpenPanel(panelId);
                            Peldatro.Sketch.UI.UserControls.PropertyWindow.SetOrigins(new IPropertyWindow[] { openingFrameInput });
                        });
                    }

                    break;
                }
            // Starts editing an opening frame. It stores the frame before preparing so that
            // PrepareEditCladdingAsync can fall back to it when the id is not in Shapes.
            case "EditOpen":
                {
                    object arg = arg2.FirstOrDefault();
                    if (arg == null)
                    {
                        break;
                    }

                    Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameOutputDTO shapeOut = arg as Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameOutputDTO;
                    _editOpeningFrame = shapeOut;
                    EditCladdingShape = new EditCladdingShape
                    {
                        Id = shapeOut.Id,
                        Shape = shapeOut
                    };
                    // The panel opens on the UI thread, and then the two awaits run in order: the
                    // frame copy and edit layer are built first, then the frame's openings are
                    // redrawn.
                    IShapeInput shapeInput = shapeOut.GetShapeInput();
                    if (shapeInput != null)
                    {
                        Rhino.RhinoApp.InvokeOnUiThread((Action)delegate
                        {
                            Guid panelId = typeof(BrepEditWindowPanelHost).GUID;
                            Rhino.UI.Panels.OpenPanel(panelId);
                            Peldatro.Plugin.UI.UserControls.BrepEditWindow.Instance.SetShape(shapeInput);
                        });
                        await PrepareEditCladdingAsync(shapeInput);
                        await PrepareEditOpensAsync(shapeOut);
                    }

                    break;
                }
            // Only opening frame inputs are accepted. The command receives just the document and
            // works on the Brep that GetEditCladdingObject has found and stored in
            // EditingBrepObject.
            case "SideOpen":
                {
                    object arg2_ = arg2.FirstOrDefault();
                    if (arg2_ == null)
                    {
                        break;
                    }

                    if (arg2.FirstOrDefault() is Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameInputDTO shapeInput)
                    {
                        await PrepareEditCladdingAsync(shapeInput);
                        BrepObject brepObject = GetEditCladdingObject();
                        if (brepObject != null)
                        {
                            SideOpenCommand sideOpenObject = new SideOpenCommand(isListenDeleteEvent: false);
                            sideOpenObject.ExcuteCommand(RhinoDoc);
                        }
                    }

                    break;
                }
            // Same prepare, fetch and run sequence as SideOpen, but with the slide-open command.
            case "SlideOpen":
                {
                    object arg3 = arg2.FirstOrDefault();
                    if (arg3 == null)
                    {
                        break;
                    }

                    if (arg2.FirstOrDefault() is Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameInputDTO shapeInput)
                    {
                        await PrepareEditCladdingAsync(shapeInput);
                        BrepObject brepObject = GetEditCladdingObject();
                        if (brepObject != null)
                        {
                            SlideOpenCommand slideOpenObject = new SlideOpenCommand(isListenDeleteEvent: false);
                            slideOpenObject.ExcuteCommand(RhinoDoc);
                        }
                    }

                    break;
                }
            // Accepts any shape input, not only opening frames, and runs the reverse command with
            // isFlip set to false.
            case "Reverse":
                {
                    object arg4 = arg2.FirstOrDefault();
                    if (arg4 != null && arg2.FirstOrDefault() is IShapeInput shapeInput)
                    {
                        await PrepareEditCladdingAsync(shapeInput);
                        BrepObject brepObject = GetEditCladdingObject();
                        if (brepObject != null)
                        {
                            ReverseSufaceCommand reverseObject = new ReverseSufaceCommand(isFlip: false);
                            reverseObject.ExcuteCommand(RhinoDoc);
                        }
                    }

                    break;
                }
            // The command's flag is true only when the input's ObjectType is Brep.
            // DrawVerticalLine, EraseLine and DrawLine below build their flag the same way.
            case "DrawHorizontalLine":
                {
                    object arg2_;
                    arg2_ = arg2.FirstOrDefault();
                    if (arg2_ != null)
                    {
                        if (arg2.FirstOrDefault() is IShapeInput shapeInput2)
                        {
                            await PrepareEditCladdingAsync(shapeInput2);
                            BrepObject brepObject = GetEditCladdingObject();
                            if (brepObject != null)
                            {
                                DrawHorizontalLineCommand drawHorizontalObject = new DrawHorizontalLineCommand(shapeInput2.ObjectType == PeldatroObjectType.Brep);
                                drawHorizontalObject.ExcuteCommand(RhinoDoc);
                            }
                        }
                    }

                    break;
                }
            // Same sequence as DrawHorizontalLine, with the vertical-line command.
            case "DrawVerticalLine":
                {
                    object arg2_;
                    arg2_ = arg2.FirstOrDefault();
                    if (arg2_ != null)
                    {
                        if (arg2.FirstOrDefault() is IShapeInput shapeInput3)
                        {
                            await PrepareEditCladdingAsync(shapeInput3);
                            BrepObject brepObject = GetEditCladdingObject();
                            if (brepObject != null)
                            {
                                DrawVerticalLineCommand drawVerticalObject = new DrawVerticalLineCommand(shapeInput3.ObjectType == PeldatroObjectType.Brep);
                                drawVerticalObject.ExcuteCommand(RhinoDoc);
                            }
                        }
                    }

                    break;
                }
            // Same sequence, with the erase-line command.
            case "EraseLine":
                {
                    object arg2_;
                    arg2_ = arg2.FirstOrDefault();
                    if (arg2_ != null)
                    {
                        if (arg2.FirstOrDefault() is IShapeInput shapeInput4)
                        {
                            await PrepareEditCladdingAsync(shapeInput4);
                            BrepObject brepObject = GetEditCladdingObject();
                            if (brepObject != null)
                            {
                                EraseLineCommand eraseLineObject = new EraseLineCommand(shapeInput4.ObjectType == PeldatroObjectType.Brep);
                                eraseLineObject.ExcuteCommand(RhinoDoc);
                            }
                        }
                    }

                    break;
                }
            // Same sequence, with the free line command.
            case "DrawLine":
                {
                    object arg2_;
                    arg2_ = arg2.FirstOrDefault();
                    if (arg2_ != null)
                    {
                        if (arg2.FirstOrDefault() is IShapeInput shapeInput5)
                        {
                            await PrepareEditCladdingAsync(shapeInput5);
                            BrepObject brepObject = GetEditCladdingObject();
                            if (brepObject != null)
                            {
                                DrawLineCommand drawLineObject = new DrawLineCommand(shapeInput5.ObjectType == PeldatroObjectType.Brep);
                                drawLineObject.ExcuteCommand(RhinoDoc);
                            }
                        }
                    }

                    break;
                }
            // The material travels as the second payload item and is read by index, so the payload
            // must hold at least two items. A second item that is not a MaterialView reaches the
            // command as null.
            case "SetMaterial":
                {
                    object arg8;
                    arg8 = arg2.FirstOrDefault();
                    if (arg8 != null)
                    {
                        if (arg2.FirstOrDefault() is IShapeInput shapeInput6)
                        {
                            await PrepareEditCladdingAsync(shapeInput6);
                            BrepObject brepObject = GetEditCladdingObject();
                            if (brepObject != null)
                            {
                                MaterialView materialView = arg2[1] as MaterialView;
                                SetMaterialCommand setMaterialObject = new SetMaterialCommand(materialView);
                                setMaterialObject.ExcuteCommand(RhinoDoc);
                            }
                        }
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Redraws a frame's slide and side openings on the edit-open layer, replacing whatever that
    /// layer held before.
    /// </summary>
    private async Task PrepareEditOpensAsync(Peldatro.Sketch.Application.Contracts.Dtos.OpeningFrameOutputDTO openingFrameOutput)
    {
        // Union drops entries that compare equal, so an opening present in both lists is drawn
        // once. For example, 2 slide opens plus 1 side open gives 3 shapes.
        IShapeOutput[] opens = openingFrameOutput.SlideOpens.Union<IShapeOutput>(openingFrameOutput.SideOpens).ToArray();
        opens.ForEach(delegate(IShapeOutput o)
        {
            // Layers is overwritten on the openings' own segments rather than on copies, so the
            // frame passed in keeps the edit-open layer tag afterwards.
            o.Segments.ForEach(delegate(Segment s)
            {
                s.Layers = new string[1] { _editOpenLayerName };
            });
        });
        // Old objects are deleted quietly before the layer itself, and the LayerMap entry is
        // removed so the layer can be registered again.
        Layer layer = RhinoDoc.Layers.FirstOrDefault((Layer x) => x.Name == _editOpenLayerName);
        if (layer != null)
        {
            RhinoObject[] rhinoObjects = RhinoDoc.Objects.FindByLayer(layer);
            RhinoDoc.Objects.Delete(rhinoObjects.Select((RhinoObject x) => x.Id), quiet: true);
            RhinoDoc.Layers.Delete(layer);
            LayerMap.Remove(_editOpenLayerName);
        }

        // Hands the retagged openings to NewShapesAsync only after the old layer has been cleared.
        await NewShapesAsync(opens);
    }
}
