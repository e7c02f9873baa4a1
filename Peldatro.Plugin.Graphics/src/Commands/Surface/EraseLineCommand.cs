/*
 * Erases an edge of the edited Brep by merging the faces on either side of it. Mouse moves over a
 * face look for the nearest edge of that face within 100 units. They turn the current component
 * into that edge, highlight it and store its adjacent faces in _adjacentFaceIndexes. A click
 * merges those faces when coplanar, updates material info and sends the Brep to the workspace.
 * _adjacentFaceIndexes is the state carried from move to click, and null means no edge is armed.
 */
using Peldatro.Plugin.Graphics.Properties;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Serilog;
using System.Windows.Forms;

namespace Peldatro.Plugin.Graphics.Commands.Surface
{
    public class EraseLineCommand : SurfaceCommandBase
    {
        public override string EnglishName => "EraseLine";
        protected override Cursor Cursor => LoadCursor(Resources.erase);

        private int[] _adjacentFaceIndexes;

        public EraseLineCommand(bool isFlip) : base(isFlip)
        {
        }

        protected override void OnMouseMove(GetPointDrawEventArgs e)
        {
            base.OnMouseMove(e);
            // Off the faces the base keeps the edge found before; its faces stay armed only while
            // the cursor is within 100 units of it.
            var edges = _brepObject.BrepGeometry.Edges;
            // The Index check keeps an edge index that no longer fits the current edge list away
            // from the indexer. ClosestPoint with a maximum distance returns false when the cursor
            // is farther than 100 units away.
            if (_componentIndex.ComponentIndexType != ComponentIndexType.BrepEdge || _componentIndex.Index >= edges.Count
                || !edges[_componentIndex.Index].ClosestPoint(e.CurrentPoint, out _, 100))
            {
                _adjacentFaceIndexes = null;
            }
            if (_componentIndex.ComponentIndexType == ComponentIndexType.BrepFace)
            {
                Point3d point = e.CurrentPoint;
                BrepFace face = _brepObject.BrepGeometry.Faces[_componentIndex.Index];
                int[] faceEdges = face.AdjacentEdges();
                //计算最近点和对应的当前边
                double minDis = double.MaxValue;
                int closestEdgeIndex = -1;
                foreach (int edgeIndex in faceEdges)
                {
                    // Get edges of face
                    BrepEdge edge = _brepObject.BrepGeometry.Edges[edgeIndex];
                    // Only edges within 100 units count, and the nearest of them wins; -1 means
                    // none qualified.
                    if (edge.ClosestPoint(point, out double closestT, 100))
                    {
                        Point3d closestPointInEdge = edge.PointAt(closestT);
                        double tempDis = (closestPointInEdge - point).Length;
                        if (tempDis < minDis)
                        {
                            minDis = tempDis;
                            closestEdgeIndex = edgeIndex;
                        }
                    }
                }

                if (closestEdgeIndex != -1)
                {
                    BrepEdge edge = _brepObject.BrepGeometry.Edges[closestEdgeIndex];
                    // The face index is replaced by the edge index, which is what the distance
                    // check at the start of the next move tests.
                    _componentIndex = new ComponentIndex(ComponentIndexType.BrepEdge, closestEdgeIndex);
                    _brepObject.HighlightSubObject(_componentIndex, true);
                    _adjacentFaceIndexes = edge.AdjacentFaces();
                }
                else
                {
                    _adjacentFaceIndexes = null;
                }
            }
        }

        protected override async void OnGetPoint(Point3d point)
        {
            base.OnGetPoint(point);
            // With two or more adjacent faces, only the first two are merged, using tolerance 1
            // and angle tolerance 0.01 radians.
            if (_adjacentFaceIndexes != null && _adjacentFaceIndexes.Length >= 2)
            {
                bool isMerged = _brepObject.BrepGeometry.MergeCoplanarFaces(_adjacentFaceIndexes[0], _adjacentFaceIndexes[1], 1, 0.01);
                if (!isMerged)
                {
                    // A failed merge only logs a warning and leaves the workspace as it was.
                    Log.Warning("当前边不能被擦除");
                }
                else
                {
                    // UpdateMergeMaterialInfo always receives the lower face index first. Example:
                    // adjacent faces 5 and 2 give UpdateMergeMaterialInfo(2, 5, ...).
                    if (_adjacentFaceIndexes[0] < _adjacentFaceIndexes[1])
                    {
                        UpdateMergeMaterialInfo(_adjacentFaceIndexes[0], _adjacentFaceIndexes[1], _brepObject.BrepGeometry);
                    }
                    else
                    {
                        UpdateMergeMaterialInfo(_adjacentFaceIndexes[1], _adjacentFaceIndexes[0], _brepObject.BrepGeometry);
                    }
                    await Workspace.Instance.UpdateEditCladdingShapeAsync(_brepObject.BrepGeometry);
                }
            }
            // An edge with a single adjacent face goes through the one-face MergeCoplanarFaces
            // overload, and no material info is updated in that case.
            if (_adjacentFaceIndexes != null && _adjacentFaceIndexes.Length == 1)
            {
                bool isMerged = _brepObject.BrepGeometry.MergeCoplanarFaces(_adjacentFaceIndexes[0], 1, 0.01);
                if (!isMerged)
                {
                    Log.Warning("当前边不能被擦除");
                }
                else
                {
                    await Workspace.Instance.UpdateEditCladdingShapeAsync(_brepObject.BrepGeometry);
                }
            }
        }
    }
}
