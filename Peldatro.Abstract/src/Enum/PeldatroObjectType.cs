using System;

namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// Each value is a stored identity, so an existing number must not change or be reused.
    /// </summary>
    public enum PeldatroObjectType
    {
        /*建筑构件*/
        Wall = 0,
        ShearWall = 1,
        Beam = 2,
        Slab = 3,
        GridLine = 4,
        BayWindow = 5,
        CornerWindow = 6,
        CylinderColumn = 7,
        Dimension = 8,
        AWallOpening = 9,

        /*建筑设备*/
        FloorDrain = 10,
        Elevation = 11,
        FirePartition = 12,
        KitchenSink = 13,
        MultiRunStair = 14,
        SlideDoor = 15,
        SquareColumn = 16,
        Suite = 17,
        Text = 18,
        Toilet = 19,
        WashBasin = 20,
        WashingMachine = 21,
        WaterHeater = 22,
        Window = 23,
        SideDoor = 24,
        Room = 25,
        Shower = 26,
        MopTub = 27,
        Label = 28,
        StraightRunStair = 29,
        GridArc = 30,

        //水
        SewageTrunk = 31,
        WasteWaterTrunk = 32,
        DomesticWaterTrunk = 33,
        CondensateTrunk = 34,
        HydrantWaterTrunk = 35,
        RainWaterTrunk = 36,

        Floor = 37,
        Block = 38,
        Building = 39,

        Public = 40,
        QuarterTurnStair = 41,
        HalfTurnStair = 42,
        Stair = 43,
        WaistSlab = 44,
        Grids = 45,
        CornerBayWindow = 46,
        SWallOpening = 47,

        /*建筑构件：新增*/
        GlobalDimension = 48,
        SlabOpening = 49,
        Railing = 50,
        Grille = 51,
        SkirtingLine = 52,
        VerticalBathroomZone = 53,//竖向卫生间防水防泼溅区
        Louver = 54,//百叶
        VerticalKitchenZone = 55,//竖向厨房防水防泼溅区
        PrimaryBeam = 56,//主梁
        SecondaryBeam = 57,//次梁
        /// <summary>
        /// Numbers 59 to 61 are not used.
        /// </summary>
        System = 58,
        
        /*面饰层*/
        CeilingBuildingSurface = 62,//建筑层(顶棚面)
        FloorBuildingSurface = 63,//建筑层(楼面)
        InnerWallBuildingSurface = 64,//建筑层(内墙面)
        OuterWallBuildingSurface = 65,//建筑层(外墙面)
        AirConditionerExternalMachine = 66, //空调外机


        Lintel = 67,//过梁
        WastePiplineDitch = 68,//污水管道挖方
        SewagePipelineDitch = 69,//污水管道沟
        OpeningSideTieColumn = 70,//洞口边系柱
        TailTieColumn = 71,//过梁上柱
        MiddleTieColumn = 72,//通高窗间墙
        IntersectionTieColumn = 73,//转角墙处柱
        VerticalBalconyZone = 74,//竖向阳台防水防泼溅区
        TopRainwaterHopper = 75,//顶部雨水斗
        SideRainwaterHopper = 76,//侧向雨水斗
        VerticalWellZone = 77,//竖向电井道
        VertialAirZone = 78,//竖向风井道

        SpotElevation = 79,//标高， 标高点
        
        SectionMark = 80,//剖面视图
        SubFace = 81,

        Shell = 82,//壳体

        LocationAreaIndex = 83,//楼层指标
        OpeningFrame = 84,//门窗套
        SlideOpen = 85,//推拉门
        SideOpen = 86,//平开门
        ShellFaceMaterial = 87,//体面层外饰面
        /// <summary>
        /// Solid counterparts of earlier kinds have their own numbers, separate from the elements
        /// they come from.
        /// </summary>
        SolidWindow = 88,
        SolidWall = 89,
        SolidBeam = 90,
        SolidRoom = 91,
        SolidShearWall = 92,
        SolidSlab = 93,
        SolidDoor = 94,


        Bed = 95,
        BedsideTable = 96,
        Cabinet = 97,
        Chair = 98,
        SquareTable = 99,
        RoundTable = 100,
        SquareTeaTable = 101,
        SquareSofa = 102,
        TVCabinet = 103,
        Bathtub = 104,
        LShapeDesk = 105,
        Refrigerator = 106,
        Closetool = 107,
        SquatToilet = 108,
        Parapet = 109,
        Washstand = 110,
        WallOpening = 111,
        OrthogonalGrid = 112,
        GridBubble = 113,
        LinearDimension = 114,
        RoundColumn = 115,
        UShapeStair = 116,
        IShapeStair = 117,
        Cladding = 118,//饰层
        UnitDividing =119,//单元分界线
        UnitFloorZone = 120,//单元楼层区域
        FloorZone = 121,//楼层分区
        UnitBuildingZone = 122,//单元楼栋分区
        BuildingZone = 123,//楼栋分区
        SolidParapet = 124,//多折实体女儿墙
        Urinal = 125,//小便池
        Sink = 126,//洗涤槽
        SingleDoor = 127,//单扇门
        DoubleDoor = 128,//双扇门
        UnequalDoubleDoor = 129,//子母门，不等扇双扇门
        ZoningCompute = 130,//面积分区计算构件

        /* 效果图  */
        HorizontalCamera = 131,
        VerticalCamera = 132,
        /* 图纸集  */
        SheetSet = 133,
        SheetSubSet = 134,
        Sheet = 135,
        Drawing = 136,
        BlockTemplate = 137,
        DrawingCamera = 138,
        TemplateElement = 139,
        TitleBlock = 140,

        ProjectZone = 141,
        PublicZone = 142,
        SolidColumn = 143,
        FullOpen = 144, //全开门
        SolidOpeningFrame = 145, //实体门窗套
        ScissorStair = 146,
        SolidCornerWindow = 147, //实体转角组合窗
        SolidWallOpening = 148, //实体墙洞口

        /*电梯*/
        StructFlight=149, //栋结构休息板
        SolidStructFlight=150, //实体结构休息板
        ElevatorFloor=151, //电梯楼层
        ElevatorInstance=152, //电梯实例
        ElevatorPrototype=153, //电梯标准层

        StripCabinet = 154, //条形柜
        GasStove = 155, //燃气灶

        SolidRailing = 156, //栏杆立杆
        DetailedRailing = 157, //栏杆总成
        StairRailing = 158, //楼梯栏杆总成
        CornerRailing = 159,//转角栏杆总成
        TieColumn = 160, // 构造柱
        AccessorySlab = 161,// 附属板
        SolidTieColumn = 162, //实体构造柱
        SolidLintel = 163, //实体过梁
        SolidAccessorySlab = 164,//实体附属板
        
        Source = 165, //明细楼栋素材
        Copy = 166, //明细楼栋副本
        DoorWithWindow = 167, //带窗门
        BeamAccessory = 168, //梁上附属物
        FloorRoom = 169, //楼层房间
        TieBeam = 170, //系梁
        Coping = 171, //压顶
        TailEndTieColumn = 172, //附墙柱
        JunctionTieColumn = 173, //交接墙处构造柱
        StairColumn = 174, // 楼梯柱
        StairBeam = 175, // 楼梯梯梁
        StairInstance = 176, //楼梯实例

        /// <summary>
        /// The solid accessory kinds are used to build solid Shell objects when accessories are
        /// shown.
        /// </summary>
        SolidAccessoryBeam =177, //实体附属梁  | 梁上附属物构件在图元中显示时用于创建实体Shell对象
        SolidAccessoryColumn =178, //实体附属柱 | 柱上附属物构件在图元中显示时用于创建实体Shell对象

        LouversWindow = 179, //装配式百叶窗
        Louvers = 180,//装配式百叶板块
        SolidLouvers = 181,//实体百叶

        //内外饰面板
        InnerCladding = 182,
        OuterCladding = 183,
        //幕墙面板
        Facade = 184, 

        //实体楼层房间
        SolidFloorRoom = 185,

        /*面积分区*/
        TypicalFloor = 186, //标准层
        BUnit = 187, //楼栋单元

        /// <summary>
        /// The kinds the plug-in parts compare against that no member above holds (a kind named
        /// above under another spelling uses that member).
        /// </summary>
        Brep = 232,
        Sketch = 233,
        Solid = 234,
        StructureCut = 235,
        Documentation = 236,
        FloorWindow = 239,
        BalconyWindow = 240
    }
}
