/*
 * Serializable value pair linking a long Id to a double Ratio, used in the bearing lists below.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Common;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch
{ 
    [Serializable]
    public struct IdRatio
    {
        public long Id { get; set; }
        public double Ratio { get; set; }
    }



}
