using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Shared.Application.Contracts.Dtos;
using System;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    /// <summary>
    /// 子集Dto
    /// </summary>
    public class SheetSubSetDTO
    {
        /// <summary>
        ///  Id
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 类型
        /// <para>0-未知
        /// 1-标准层平面图
        /// 2-标准层房间面积
        /// 3-标准层自然通风口
        /// 4-阳台
        /// 5-标准层立面图
        /// 6-分户立面图
        /// 7-典型立面图
        /// 8-入口立面图
        /// 9-标准层楼梯、电梯图
        /// 10-报告厅
        /// 11-门禁及安防示意图
        /// 12-地库平面图
        /// 13-地下平面图
        /// 14-地上平面图
        /// 15-顶部平面图
        /// 16-地坪层平面图
        /// 17-分层平面索引图
        /// 18-局部平面图
        /// 19-大堂详图
        /// 20-大堂布置及内天井平面图
        /// 21-门厅投影面积图
        /// 22-裙楼侧面分析图
        /// 23-报告厅详图
        /// 24-楼梯、电梯详图
        /// 25-厨卫详图
        /// 26-标准单元详图
        /// 27-不同编号单元详图
        /// 28-标准房间详图
        /// 29-标准柜台详图
        /// 30-执勤岗详图
        /// 31-信报架详图
        /// 32-监控室详图
        /// 33-东立面图
        /// 34-西立面图
        /// 35-南立面图
        /// 36-北立面图
        /// 50-断面图
        /// 51-剖视图
        /// 52-单体效果图
        /// 53-小区效果图
        /// 100-人防图
        /// 101-一般图
        /// 102-平面图(按功能)
        /// 104-平面图(按比例)
        /// 106-平面图(按系统)
        /// 108-平面图(按使用部位)
        /// 110-平面图(按专业)
        /// 112-立面图
        /// 114-系统图
        /// 116-示意图
        /// 118-详图
        /// 120-交通图
        /// 122-地盘图
        /// 145-透视图
        /// </para>
        ///</summary>
        public SheetSubSetType Type { get; set; }
        /// <summary>
        /// 名称 T2.0
        /// <para>0-未知
        /// 1-标准层平面图
        /// 2-标准层房间面积
        /// 3-标准层自然通风口
        /// 4-阳台
        /// 5-标准层立面图
        /// 6-分户立面图
        /// 7-典型立面图
        /// 8-入口立面图
        /// 9-标准层楼梯、电梯图
        /// 10-报告厅
        /// 11-门禁及安防示意图
        /// 12-地库平面图
        /// 13-地下平面图
        /// 14-地上平面图
        /// 15-顶部平面图
        /// 16-地坪层平面图
        /// 17-分层平面索引图
        /// 18-局部平面图
        /// 19-大堂详图
        /// 20-大堂布置及内天井平面图
        /// 21-门厅投影面积图
        /// 22-裙楼侧面分析图
        /// 23-报告厅详图
        /// 24-楼梯、电梯详图
        /// 25-厨卫详图
        /// 26-标准单元详图
        /// 27-不同编号单元详图
        /// 28-标准房间详图
        /// 29-标准柜台详图
        /// 30-执勤岗详图
        /// 31-信报架详图
        /// 32-监控室详图
        /// 33-东立面图
        /// 34-西立面图
        /// 35-南立面图
        /// 36-北立面图
        /// 50-断面图
        /// 51-剖视图
        /// 52-单体效果图
        /// 53-小区效果图
        /// 100-人防图
        /// 101-一般图
        /// 102-平面图(按功能)
        /// 104-平面图(按比例)
        /// 106-平面图(按系统)
        /// 108-平面图(按使用部位)
        /// 110-平面图(按专业)
        /// 112-立面图
        /// 114-系统图
        /// 116-示意图
        /// 118-详图
        /// 120-交通图
        /// 122-地盘图
        ///  145 - 透视图  
        /// </para>
        /// </summary>
        public string SheetSubSetTypeName => Type.ToName();
        /// <summary>
        /// 专业
        /// <para>0-未知</para>
        /// <para>1-土建</para>
        /// <para>2-幕墙</para>
        /// <para>3-铝模</para>
        /// <para>4-机电-电气</para>
        /// <para>5-机电-暖通</para>
        /// <para>6-机电-给排水</para>
        /// <para>7-机电-燃气</para>
        /// <para>8-景观</para>
        /// </summary>
        public Discipline Discipline { get; set; }
        /// <summary>
        /// 阶段
        /// <para>0-未知
        /// 1-概念方案
        /// 2-扩初设计
        /// 3-施工图设计</para>
        /// 4-竣工图
        /// 5-归档附图
        /// </summary>
        public DesignPhase Phase { get; set; }
        /// <summary>
        /// 比例
        /// </summary>
        public int Scale { get; set; }
        /// <summary>
        /// 索引排序
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 归属的图纸集Id
        /// </summary>
        public long SheetSetId { get; set; }
        /// <summary>
        /// 图纸数量
        /// </summary>
        public int SheetsCount => Sheets == null ? 0 : Sheets.Count;
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// 楼栋名称
        /// </summary>
        public string BuildingName { get; set; }
        /// <summary>
        /// 最后一次计算时间
        /// </summary>
        public DateTime? LastComputeTime { get; set; }
        /// <summary>
        /// 图幅类型
        /// </summary>
        public PaperSize Size { get; set; }
        /// <summary>
        /// 是否横向
        /// </summary>
        public bool IsLandscape { get; set; }
        /// <summary>
        /// 图纸
        /// </summary>
        public List<SheetDTO> Sheets { get; set; }
        /// <summary>
        /// 图块
        /// </summary>
        public List<DrawingDTO> Drawings { get; set; }
        /// <summary>
        /// Builds the property-window input for this subset. Name takes the display name of Type
        /// rather than a stored name, and SheetsCount is copied as a number, so later changes to
        /// Sheets are not reflected in the returned object.
        /// </summary>
        public SheetSubSetInputDTO GetInputDTO()
        {
            // Scale, Index, Size, IsLandscape, Sheets and Drawings are not carried over; the input
            // object only holds what the property window shows.
            SheetSubSetInputDTO objectDTO = new SheetSubSetInputDTO
            {
                Id = Id,
                BuildingName = BuildingName,
                ProjectName = ProjectName,
                Discipline = Discipline,
                LastComputeTime = LastComputeTime,
                Name = SheetSubSetTypeName,
                Phase = Phase,
                SheetsCount = SheetsCount,
            };
            return objectDTO;
        }
    }
    /// <summary>
    /// 图纸集详细信息
    /// </summary>
    public class SheetSubSetInputDTO : IInputDto, IShapeInput, IPropertyWindow

    {
        /// <summary>
        /// The subset Id, from which ShortId is derived.
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Fixed type tag, so every instance reports itself as a sheet subset whatever its data.
        /// </summary>
        public PeldatroObjectType ObjectType => PeldatroObjectType.SheetSubSet;
        /// <summary>
        /// IsDrawn is the only settable flag here; IsAdd and the display switches below are fixed
        /// by the class.
        /// </summary>
        public bool IsDrawn { get; set; }

        /// <summary>
        /// 命令类别
        /// </summary>
        public bool IsAdd => true;

        /// <summary>
        /// 前端显示的Id
        /// </summary>
        public string ShortId
        {
            // Shows at most the last four digits of the Id. For Id 123456 the result is "3456";
            // for Id 999 it is "999".
            get
            {
                // ToString on a long uses the current culture, but integers carry no grouping
                // separators, so the digit count is stable.
                string stringId = Id.ToString();
                // Ids from 1000 to 9999 have exactly four digits, so the Substring returns the
                // whole string. Negative Ids are never trimmed, because they fail this test.
                if (Id > 999)
                {
                    // Two subsets whose Ids end in the same four digits show the same ShortId, so
                    // it cannot serve as a key.
                    return stringId.Substring(stringId.Length - 4);
                }

                return stringId;
            }
        }

        /// <summary>
        /// SortNo fixes the order of rows in the property window, from 1 to 9. A new field needs a
        /// number that does not clash with these.
        /// </summary>
        [Field(Label = "对象类型", AllowInput = false, ReadOnly = true, SortNo = 1)]
        public string DisplayName => "图纸子集";

        [Field(Label = "名称", AllowInput = false, ReadOnly = true, SortNo = 2)]
        public string Name { get; set; }

        [Field(Label = "项目", AllowInput = false, ReadOnly = true, SortNo = 3)]
        public string ProjectName { get; set; }

        [Field(Label = "楼栋", AllowInput = false, ReadOnly = true, SortNo = 4)]
        public string BuildingName { get; set; }
        /// <summary>
        /// 专业
        /// <para>0-未知</para>
        /// <para>1-土建</para>
        /// <para>2-幕墙</para>
        /// <para>3-铝模</para>
        /// <para>4-机电-电气</para>
        /// <para>5-机电-暖通</para>
        /// <para>6-机电-给排水</para>
        /// <para>7-机电-燃气</para>
        /// <para>8-景观</para>
        /// </summary>
        public Discipline Discipline { get; set; }
        [Field(Label = "专业", AllowInput = false, ReadOnly = true, SortNo = 5)]
        public string DisciplineName => Discipline.ToName();

        /// <summary>
        /// 阶段
        /// <para>0-未知
        /// 1-概念方案
        /// 2-扩初设计
        /// 3-施工图设计</para>
        /// 4-竣工图
        /// 5-归档附图
        /// </summary>
        public DesignPhase Phase { get; set; }
        [Field(Label = "阶段", AllowInput = false, ReadOnly = true, SortNo = 6)]
        public string DesignPhaseName => Phase.ToName();
        /// <summary>
        /// The button calls the method named by BindMethodName, so renaming EditSheetAndDrawing
        /// keeps working only because of nameof. IsUpdateInput is false, so pressing it does not
        /// write back the input.
        /// </summary>
        public FieldButton EditSheetButton { get; set; } = new FieldButton()
        {
            ButtonLabel = "技术图及图纸",
            ButtonName = "编辑",
            BindMethodName = nameof(EditSheetAndDrawing),
            PropertyWindowGroup = PropertyWindowGroup.Basic,
            SortNo = 7,
            IsUpdateInput = false
        };

        /// <summary>
        /// 开启属性窗口编辑
        /// </summary>
        public void EditSheetAndDrawing()
        {
            // Passes this input object to the edit-sheet handler.
            Events.EditSheet(this);
        }

        [Field(Label = "图纸数量", AllowInput = false, ReadOnly = true, SortNo = 8)]
        public int SheetsCount { get; set; }

        [Field(Label = "最后一次计算时间", AllowInput = false, ReadOnly = true, SortNo = 9)]
        public DateTime? LastComputeTime { get; set; }
        /// <summary>
        /// 是否显示复制按钮
        /// </summary>
        public bool IsDisplayCopy => false;
        /// <summary>
        /// 是否显示复制到楼层按钮
        /// </summary>
        public bool IsDisplayCopyToFloor => false;
        /// <summary>
        /// 是否显示镜像按钮
        /// </summary>
        public bool IsDisplayMirror => true;
        /// <summary>
        /// 是否是曲面
        /// </summary>
        public bool IsSurface => false;

        /// <summary>
        /// 创建按钮显示的图标
        /// </summary>
        public byte[] Icon => Documentation.Application.Contracts.Properties.Resources.doc_icon;


    }
}
