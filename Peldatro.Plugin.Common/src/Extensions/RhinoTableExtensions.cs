/*
 * Adds or deletes entries of the document's object, hatch pattern, layer, instance definition and
 * material tables, one at a time through each table's own Add or Delete call.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace Peldatro.Plugin.Common
{
    /// <summary>
    /// Bulk operations on the document's tables.
    /// </summary>
    public static class RhinoTableExtensions
    {
        /// <summary>
        /// Deletes the objects, locked ones too.
        /// </summary>
        public static void RemoveRange(this ObjectTable table, IEnumerable<RhinoObject> objects)
        {
            // The sequence is copied first, so a query over the table itself can be passed while
            // its objects are deleted.
            foreach (var rhinoObject in objects.ToList())
            {
                table.Delete(rhinoObject, true, true);
            }
        }

        public static void AddRange(this HatchPatternTable table, IEnumerable<HatchPattern> patterns)
        {
            foreach (var pattern in patterns)
            {
                table.Add(pattern);
            }
        }

        public static void Clear(this ObjectTable table) => table.RemoveRange(table.ToList());

        public static void Clear(this LayerTable table)
        {
            foreach (var layer in table.ToList())
            {
                table.Delete(layer.Index, true);
            }
        }

        public static void Clear(this InstanceDefinitionTable table)
        {
            for (var i = 0; i < table.Count; i++)
            {
                table.Delete(i, true, true);
            }
        }

        public static void Clear(this MaterialTable table)
        {
            // Runs from the last index down, so deleting an entry never shifts one still to be
            // visited.
            for (var i = table.Count - 1; i >= 0; i--)
            {
                table.DeleteAt(i);
            }
        }
    }
}
