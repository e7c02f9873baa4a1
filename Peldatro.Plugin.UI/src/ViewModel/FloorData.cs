using System.Collections.Generic;

namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// A typical floor of the navigation panel's floor list.
    /// </summary>
    public class FloorData
    {
        public long Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The height of its floor level.
        /// </summary>
        public double Elevation { get; set; }

        /// <summary>
        /// The floor-to-floor height.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// How many storeys this typical floor stands for.
        /// </summary>
        public int NumberOfFloor { get; set; } = 1;

        /// <summary>
        /// How its architecture is shown: null shown and unlocked, true shown and locked, false
        /// hidden.
        /// </summary>
        public bool? IsAcShow { get; set; }

        /// <summary>
        /// How its structure is shown, as IsAcShow.
        /// </summary>
        public bool? IsStShow { get; set; }

        /// <summary>
        /// The storeys it stands for, lowest first.
        /// </summary>
        public List<PhysicalFloor> PhysicalFloors { get; set; } = new List<PhysicalFloor>();
    }

    /// <summary>
    /// One storey of a typical floor.
    /// </summary>
    public class PhysicalFloor
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// The storey's number in the building.
        /// </summary>
        public int Number { get; set; }
    }
}
