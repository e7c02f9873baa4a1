using Peldatro.Abstract.Enum;
using Peldatro.Common;
using static Peldatro.Common.PeldatroAutoMapper;
using Peldatro.Compute.SDK.Rhino;
using Peldatro.Geometry;
using Peldatro.Shared.Application.Contracts.Dtos;
using Newtonsoft.Json;
using Rhino.Geometry;
using Rhino;

namespace Peldatro.Sketch.Application.Contracts.Dtos
{
    public partial class StraightFlightDTO :IInputDto
    { }
}
