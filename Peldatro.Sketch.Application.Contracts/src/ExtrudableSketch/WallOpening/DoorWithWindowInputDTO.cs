/*
 * Describes a door with side windows inside one wall opening, as property-window input. Width adds
 * the door and both window widths. Each window's height runs from its own sill up to the shared
 * Height, and is 0 when that window has no width. DoorLeftWidth and DoorRightWidth mark which side
 * the door leaf sits on: ReverseRightAndLeft and DoorWidthChange keep one of them at 0 and write
 * the total Width into the other, and mirrored copies swap them. ReverseFrontAndBack moves and
 * turns the placement plane instead. Fire rating names are resolved through a list cached by
 * FireRatingTypeGetList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening.Inputs;
using Peldatro.Sketch.Application.Contracts.Properties;
using Peldatro.Common.Language;
using Peldatro.Shared.Application.Contracts.UserCenter;
using Rhino.Geometry;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening
{
    [Serializable]
    public class DoorWithWindowInputDTO : DoorBaseInputDTO
    {
        /// <summary>
        /// Option items cached by FireRatingTypeGetList and read by FireRating. They stay null
        /// until fetched on this instance.
        /// </summary>
        private List<EnumOptionsItemDto> FireRatings;

        /// <summary>
        /// Side marker for the door leaf. ReverseRightAndLeft and DoorWidthChange test
        /// DoorLeftWidth == 0 to choose a side, so which of these two is 0 decides the side.
        /// </summary>
        public int DoorLeftWidth { get; set; } = 900;
        public int DoorRightWidth { get; set; } = 0;
        public int DoorThickness { get; set; } = 40;
        
        public override FireRatingType FireRating
        {
            get
            {
                var fireRating = FireRatingType.None;
                // Gives None when the cache is null or no item's Name equals FireRatingTypeName.
                // The first match wins if names repeat.
                var fireRatingItem = FireRatings?.FirstOrDefault(m => m.Name == FireRatingTypeName);
                if (fireRatingItem != null) fireRating = (FireRatingType)fireRatingItem.Value;
                return fireRating;
            }
        }

        public override PeldatroObjectType ObjectType => PeldatroObjectType.DoorWithWindow;

        public override string DisplayName => "门联窗";
        public override byte[] Icon => base.Icon;
        public override Discipline Discipline => Discipline.Structure;

        /// <summary>
        /// Derived total, e.g. the defaults 900 + 0 + 600 = 1500.
        /// </summary>
        [Field(Label = "门联窗总宽度", AllowInput = false,  ReadOnly = true, GroupName = "几何参数", SortNo = 5)]
        public override int Width => DoorWidth + LeftWindowWidth + RightWindowWidth;

        /// <summary>
        /// Changing this runs DoorWidthChange, which rewrites the side marker from the new total.
        /// </summary>
        [Field(Label = "门宽度", AllowInput = true, ReadOnly = false, GroupName = "几何参数", SortNo = 6, DefaultValue = 900, Options = new object[] {300,400, 500, 600, 700, 800, 900, 1000, 1100,1200 }, OnChangedMethod = nameof(DoorWidthChange))]
        public int DoorWidth { get; set; }

        [Field(Label = "高度", AllowInput = true, ReadOnly = false, DefaultValue = 2200, Options = new object[] {1800, 2000, 2100, 2200, 2400, 2700, 3000 }, GroupName = "几何参数", SortNo = 7, OnChangedMethod = nameof(HeightChange))]
        public override int Height { get; set; }

        [Field(Label = "离地高度", AllowInput = true, ReadOnly = false, DefaultValue = 0, Options = new object[] {-50, 0, 50, 100, 300, 600, 900, 1500 }, GroupName = "几何参数", SortNo = 8,  OnChangedMethod = nameof(BottomHeightChange))]
        public override int BottomHeight { get; set; }
        
        /// <summary>
        /// The 0 option removes the left window, which also forces LeftWindowHeight to 0.
        /// </summary>
        [Field(Label = "左窗宽度", AllowInput = true, ReadOnly = false, DefaultValue = 0, Options = new object[] {0, 600, 900, 1000, 1200, 1500, 1800, 2000 }, GroupName = "联窗参数", SortNo = 11, OnChangedMethod = nameof(LeftWindowWidthChange))]
        public int LeftWindowWidth { get; set; }

        [Field(Label = "左窗高度", AllowInput = false, ReadOnly = true, GroupName = "联窗参数", SortNo = 12)]
        public int LeftWindowHeight => LeftWindowWidth == 0 ? 0 : Height - LeftWindowBottomHeight;

        [Field(Label = "左窗离地高度", AllowInput = true, ReadOnly = false, DefaultValue = 600, Options = new object[] {-50, 0, 50, 100, 300, 600, 900, 1500 }, GroupName = "联窗参数", SortNo = 13, OnChangedMethod = nameof(LeftWindowBottomHeightChange))]
        public int LeftWindowBottomHeight { get; set; }

        [Field(Label = "右窗宽度", AllowInput = true, ReadOnly = false, DefaultValue = 600, Options = new object[] {0, 600, 900, 1000, 1200, 1500, 1800, 2000 }, GroupName = "联窗参数", SortNo = 14, OnChangedMethod = nameof(RightWindowWidthChange))]
        public int RightWindowWidth { get; set; }

        [Field(Label = "右窗高度", AllowInput = false, ReadOnly = true, GroupName = "联窗参数", SortNo = 15)]
        public int RightWindowHeight => RightWindowWidth == 0 ? 0 : Height - RightWindowBottomHeight;

        [Field(Label = "右窗离地高度", AllowInput = true, ReadOnly = false, DefaultValue = 900, Options = new object[] {-50, 0, 50, 100, 300, 600, 900, 1500 }, GroupName = "联窗参数", SortNo = 16, OnChangedMethod = nameof(RightWindowBottomHeightChange))]
        public int RightWindowBottomHeight { get; set; }
        
        [Field(Label = "防火等级", AllowInput = true, ReadOnly = false, GetOptionsName = "FireRatingTypeGetList", GroupName = "技术措施", SortNo = 20)]
        public string FireRatingTypeName { get; set; }

        [Field(Label = "材质类型", AllowInput = true, ReadOnly = false, Options = new []{ "待定" ,"钢制", "木制", "铝框玻璃", "无框玻璃"}, GroupName = "技术措施", SortNo = 21)]
        public override string MaterialName { get; set; }

        /// <summary>
        /// A mirrored copy swaps every left/right pair: the door side marker, the window widths and
        /// the window sills. The total Width is unaffected.
        /// </summary>
        public override SketchBaseInputDto Copy(Transform xform, bool isMirror)
        {
            var copyObj = base.Copy(xform, isMirror);
            if (isMirror)
            {
                if (copyObj is DoorWithWindowInputDTO copyDoorWithWindow)
                {
                    (copyDoorWithWindow.DoorLeftWidth, copyDoorWithWindow.DoorRightWidth) =
                        (copyDoorWithWindow.DoorRightWidth, copyDoorWithWindow.DoorLeftWidth);
                    (copyDoorWithWindow.LeftWindowWidth, copyDoorWithWindow.RightWindowWidth) =
                        (copyDoorWithWindow.RightWindowWidth, copyDoorWithWindow.LeftWindowWidth);
                    (copyDoorWithWindow.LeftWindowBottomHeight, copyDoorWithWindow.RightWindowBottomHeight) = (copyDoorWithWindow.RightWindowBottomHeight, copyDoorWithWindow.LeftWindowBottomHeight);
                }
            }
            return copyObj;
        }
        /// <summary>
        /// Moves the door to the other side and swaps the window pairs. With DoorLeftWidth 900,
        /// DoorRightWidth 0 and windows 0/600, it sets DoorRightWidth to Width 1500 and
        /// DoorLeftWidth to 0, and the windows become 600/0.
        /// </summary>
        public void ReverseRightAndLeft()
        {
            // When both markers are 0, the door goes to the left.
            if (DoorLeftWidth == 0)
            {
                DoorLeftWidth = Width;
                DoorRightWidth = 0;
            }
            else
            {
                DoorRightWidth = Width;
                DoorLeftWidth = 0;
            }
            
            (LeftWindowWidth, RightWindowWidth) = (RightWindowWidth, LeftWindowWidth);
            (LeftWindowBottomHeight, RightWindowBottomHeight) = (RightWindowBottomHeight, LeftWindowBottomHeight);
            ApplyRange = ApplyRangeDef.当前实例;
        }

        /// <summary>
        /// Shifts the plane origin along its X axis by RightWindowWidth - LeftWindowWidth, then
        /// turns the plane 180 degrees about the Z direction through the new origin, so its X axis
        /// points the other way. With windows 0/600 the origin moves 600 before the turn, and equal
        /// windows turn in place.
        /// </summary>
        public void ReverseFrontAndBack()
        {
            // Plane is a struct, so it is edited as a local copy and then assigned back whole.
            var newPlane = new Plane(Plane);
            newPlane.Translate(newPlane.XAxis *(RightWindowWidth - LeftWindowWidth));
            newPlane.Rotate(System.Math.PI, Vector3d.ZAxis);
            Plane = newPlane;
            ApplyRange = ApplyRangeDef.当前实例;
        }

        /// <summary>
        /// Found through the GetOptionsName string on FireRatingTypeName. Each call fetches the
        /// list again and replaces the cache, and it returns null when the request yields null.
        /// </summary>
        public string[] FireRatingTypeGetList()
        {
            FireRatings = PeldatroClientCommunication.HttpGet<List<EnumOptionsItemDto>>("/user/common/fireratingtype/enumoptionsgetlist");
            return FireRatings?.Select(x => x.Name).ToArray();
        }

        public void RightWindowWidthChange()
        {
            
        }
        public void LeftWindowWidthChange()
        {
            
        }
        /// <summary>
        /// Writes the total Width into whichever marker is in use. With DoorLeftWidth 900 and
        /// windows 0/600, changing DoorWidth to 1000 sets DoorLeftWidth to 1600. When DoorLeftWidth
        /// is 0, DoorRightWidth gets the value instead.
        /// </summary>
        public void DoorWidthChange()
        {
            if (DoorLeftWidth == 0)
            {
                DoorRightWidth = Width;
            }
            else 
            {
                DoorLeftWidth = Width;
            }
        }
        public void HeightChange()
        {
            
        }

        public void RightWindowBottomHeightChange()
        {
            
        }

        public void LeftWindowBottomHeightChange()
        {
            
        }
        

        /// <summary>
        /// Each instance gets its own button. BindMethodName uses nameof to tie it to
        /// ReverseRightAndLeft.
        /// </summary>
        public FieldButton ReverseButtonRightAndLeft { get; set; } = new FieldButton()
        {
            ButtonName = "左右翻转", 
            BindMethodName = nameof(ReverseRightAndLeft),
            GroupName = "几何参数",
            ButtonLabel = "左右翻转",
            SortNo = 9
        };
        
        /// <summary>
        /// Each instance gets its own button. This one is tied by nameof to ReverseFrontAndBack.
        /// </summary>
        public FieldButton ReverseButtonFrontAndBack { get; set; } = new FieldButton()
        {
            ButtonName = "前后翻转", 
            BindMethodName = nameof(ReverseFrontAndBack),
            GroupName = "几何参数",
            ButtonLabel = "前后翻转",
            SortNo = 10
        };
        
    }
}
