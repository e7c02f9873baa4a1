/*
 * Carries a block template's identity, design phase, border and grid curves and content elements,
 * together with who created it and when.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    public class BlockTemplateDTO
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public BlockTemplateWay TemplateWay { get; set; }
        public DesignPhase Phase { get; set; }
        /// <summary>
        /// Computed from Phase through ToName on each read; it has no setter.
        /// </summary>
        public string DesignPhaseName => Phase.ToName();
        public List<Curve> PrimaryBorders { get; set; }
        public List<Curve> GridLines { get; set; }
        public List<TemplateElementDTO> Elements { get; set; }
        public long CreateBy { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
