/*
 * Shape that can set its creator, generate segments, build itself and save or delete, exposing its
 * segments as a SegmentTable.
 */
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;

namespace Peldatro.Abstract
{
    public interface IShape : IOutput, IDatabase
    {
        void SetCreateBy(long createById);
        void GenerateSegments();
        void Build();
        SegmentTable Segments { get; }
        Discipline Discipline { get; }
    }
}
