namespace Peldatro.Sketch.Application.Contracts.Properties {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldatro.Sketch.Application.Contracts.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   为使用此强类型资源类的所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static byte[] ab_icon {
            get {
                object obj = ResourceManager.GetObject("ab.icon", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] AddGridCurve {
            get {
                object obj = ResourceManager.GetObject("AddGridCurve", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Apply {
            get {
                object obj = ResourceManager.GetObject("Apply", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] BasePointChange {
            get {
                object obj = ResourceManager.GetObject("BasePointChange", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] BatchRoundColumn {
            get {
                object obj = ResourceManager.GetObject("BatchRoundColumn", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] BatchSquareColumn {
            get {
                object obj = ResourceManager.GetObject("BatchSquareColumn", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Bathtub {
            get {
                object obj = ResourceManager.GetObject("Bathtub", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] BayWindow {
            get {
                object obj = ResourceManager.GetObject("BayWindow", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Beam {
            get {
                object obj = ResourceManager.GetObject("Beam", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Bed {
            get {
                object obj = ResourceManager.GetObject("Bed", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] BedSideTable {
            get {
                object obj = ResourceManager.GetObject("BedSideTable", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Cancle {
            get {
                object obj = ResourceManager.GetObject("Cancle", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Chair {
            get {
                object obj = ResourceManager.GetObject("Chair", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Closetool {
            get {
                object obj = ResourceManager.GetObject("Closetool", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] CornerBayWindow {
            get {
                object obj = ResourceManager.GetObject("CornerBayWindow", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] CornerWindow {
            get {
                object obj = ResourceManager.GetObject("CornerWindow", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] DoubleDoor {
            get {
                object obj = ResourceManager.GetObject("DoubleDoor", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Floordrain {
            get {
                object obj = ResourceManager.GetObject("Floordrain", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Gasstove {
            get {
                object obj = ResourceManager.GetObject("Gasstove", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] GridLineRoundColumn {
            get {
                object obj = ResourceManager.GetObject("GridLineRoundColumn", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] GridLineSquareColumn {
            get {
                object obj = ResourceManager.GetObject("GridLineSquareColumn", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] IShapeDesk {
            get {
                object obj = ResourceManager.GetObject("IShapeDesk", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Moptub {
            get {
                object obj = ResourceManager.GetObject("Moptub", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] MoveGridCurve {
            get {
                object obj = ResourceManager.GetObject("MoveGridCurve", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Parapet {
            get {
                object obj = ResourceManager.GetObject("Parapet", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Refrigerator {
            get {
                object obj = ResourceManager.GetObject("Refrigerator", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] RemoveGridCurve {
            get {
                object obj = ResourceManager.GetObject("RemoveGridCurve", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Room {
            get {
                object obj = ResourceManager.GetObject("Room", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] RoundColumn {
            get {
                object obj = ResourceManager.GetObject("RoundColumn", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] RoundColumnAtPoint {
            get {
                object obj = ResourceManager.GetObject("RoundColumnAtPoint", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] RoundTable {
            get {
                object obj = ResourceManager.GetObject("RoundTable", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] ShearWall {
            get {
                object obj = ResourceManager.GetObject("ShearWall", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Shower {
            get {
                object obj = ResourceManager.GetObject("Shower", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] SingleDoor {
            get {
                object obj = ResourceManager.GetObject("SingleDoor", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Sink {
            get {
                object obj = ResourceManager.GetObject("Sink", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] SlideDoor {
            get {
                object obj = ResourceManager.GetObject("SlideDoor", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] SquareColumn {
            get {
                object obj = ResourceManager.GetObject("SquareColumn", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] SquareColumnAtPoint {
            get {
                object obj = ResourceManager.GetObject("SquareColumnAtPoint", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] SquareSoft {
            get {
                object obj = ResourceManager.GetObject("SquareSoft", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] SquareTable {
            get {
                object obj = ResourceManager.GetObject("SquareTable", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] SquareTeaTable {
            get {
                object obj = ResourceManager.GetObject("SquareTeaTable", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] SquatToilet {
            get {
                object obj = ResourceManager.GetObject("SquatToilet", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Stripcabinet {
            get {
                object obj = ResourceManager.GetObject("Stripcabinet", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] TVcabinet {
            get {
                object obj = ResourceManager.GetObject("TVcabinet", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] TWall {
            get {
                object obj = ResourceManager.GetObject("TWall", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] UnequalDoubleDoor {
            get {
                object obj = ResourceManager.GetObject("UnequalDoubleDoor", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Urinal {
            get {
                object obj = ResourceManager.GetObject("Urinal", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Wall {
            get {
                object obj = ResourceManager.GetObject("Wall", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] WallOpening {
            get {
                object obj = ResourceManager.GetObject("WallOpening", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] WashMachine {
            get {
                object obj = ResourceManager.GetObject("WashMachine", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Washstand {
            get {
                object obj = ResourceManager.GetObject("Washstand", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] Window {
            get {
                object obj = ResourceManager.GetObject("Window", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
