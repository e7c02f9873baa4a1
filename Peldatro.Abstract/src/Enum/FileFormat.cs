/*
 * File formats numbered 1 to 4, each labelled through NamedAttribute; the value 0 has no member.
 */
using System;

namespace Peldatro.Abstract.Enum
{
    public enum FileFormat
    {
        [Named("AutoCAD标准格式")] DWG = 1,  // AutoCAD的标准格式
        [Named("AutoCAD的开放格式")] DWF = 2,  // AutoCAD的开放格式
        [Named("Adobe的只读文档格式")] PDF = 3,  // Adobe的只读文档格式
        [Named("SketchUp的文件格式")] SKP = 4   // SketchUp的文件格式
    }
}
