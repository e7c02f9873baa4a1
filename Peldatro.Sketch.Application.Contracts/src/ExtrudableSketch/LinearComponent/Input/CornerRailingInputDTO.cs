/*
 * Corner railing input that inherits every railing setting and only fixes its object type and
 * display name.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;

namespace Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.LinearComponent.Input
{
    public class CornerRailingInputDto : RailingBaseInputDto
    {
        public override PeldatroObjectType ObjectType => PeldatroObjectType.CornerRailing;
        public override string DisplayName { get { return "转角衔接栏杆"; } }
    }
}
