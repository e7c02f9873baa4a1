/*
 * Collects the shapes an operation created and deleted, and merges another Response into this one
 * without repeating ids.
 */
using Peldatro;
using System.Collections.Generic;
using System.Linq;

namespace Peldatro.Abstract
{
    public class Response
    {
        //全局有唯一值
        public List<IShapeOutput> News { get; set; } = new List<IShapeOutput>();
        //全局有唯一值
        public List<IShapeOutput> Deletes { get; set; } = new List<IShapeOutput>();

        /// <summary>
        /// response must not be null. An incoming shape replaces any held shape with the same Id
        /// and moves to the end: News [1,2] merged with [2,3] gives [1,2,3], where 2 is the
        /// incoming shape.
        /// </summary>
        public void Append(Response response)
        {
            foreach (var ne in response.News)
            {
                if (this.News.Any(x => x.Id == ne.Id))
                {
                    this.News.RemoveAll(x => x.Id == ne.Id);
                }
                this.News.Add(ne);
            }
            // Incoming deletes whose Id is already present are dropped; Union then also drops
            // repeated references and keeps the existing entries first.
            this.Deletes = this.Deletes.Union(response.Deletes.Where(x => !this.Deletes.Any(n => x.Id == n.Id))).ToList();
        }
    }
}
