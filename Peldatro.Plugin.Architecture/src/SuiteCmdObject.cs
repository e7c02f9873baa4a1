/*
 * A suite render object that asks for no point and takes its EnglishName from the Suite member of
 * PeldatroObjectType. Both Build overloads and OnCommandRun have empty bodies, so it only holds
 * whatever Input is set on it.
 */
using System;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch
{
    /// <summary>
    /// 套间
    /// </summary>
    public class SuiteCmdObject : RenderObjectBase
    {
        protected override bool _needGetPoint => false;

        /// <summary>
        /// Enum.GetName returns the member's own name, so renaming Suite changes this string.
        /// </summary>
        public override string EnglishName => Enum.GetName(typeof(PeldatroObjectType), PeldatroObjectType.Suite);

        public override IShapeInput Input { get; set; }

        public override void Build()
        {
        }

        protected override void OnCommandRun(RhinoDoc doc, RunMode mode)
        {
        }

        public override void Build(IShapeInput shapeInput)
        {
        }
    }
}
