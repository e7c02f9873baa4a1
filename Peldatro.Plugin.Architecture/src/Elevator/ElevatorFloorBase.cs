using System.Linq;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Sketch.RenderObjects;
using Peldatro.Sketch.Application.Contracts.Dtos.Elevator;

namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.Elevator
{
    /// <summary>
    /// Base of the elevator station command: the error met while placing it, and a name for a new
    /// elevator instance.
    /// </summary>
    public abstract class ElevatorFloorBase : SketchBaseObject
    {
        /// <summary>
        /// What went wrong in the last step; null when nothing did.
        /// </summary>
        public string ErrorMsg { get; set; }

        /// <summary>
        /// The first of 电梯1, 电梯2... that no station in the workspace uses yet.
        /// </summary>
        protected string GetInitInstanceName()
        {
            var used = Workspace.Instance.Shapes.OfType<ElevatorFloorOutputDTO>().Select(x => x.ElevatorInstanceName).ToList();
            var number = 1;
            while (used.Contains("电梯" + number))
            {
                number++;
            }

            return "电梯" + number;
        }
    }
}
