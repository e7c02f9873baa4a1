using System.Collections.Generic;
using System.Linq;
using Peldatro.Project.Application.Contracts.Dtos;

namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// The typical floors of the building, lowest first, and the one being worked on. The floors
    /// above and below a floor are its neighbours in that order.
    /// </summary>
    public static class FloorModel
    {
        public static List<FloorData> Floorlist { get; private set; } = new List<FloorData>();

        public static FloorData CurrentFloor { get; set; }

        /// <summary>
        /// Fills the list from the gateway's floors, each shown and unlocked with its storeys
        /// lowest first; the current floor stays the one of that id, or becomes the lowest.
        /// </summary>
        public static void Load(IEnumerable<TypicalFloorsDto> floors, long currentFloorId)
        {
            Floorlist = floors.OrderBy(f => f.Elevation).Select(f => new FloorData
            {
                Id = f.Id,
                Name = f.Name,
                Elevation = f.Elevation,
                Height = f.Height,
                NumberOfFloor = f.NumberOfFloor,
                IsAcShow = null,
                IsStShow = null,
                PhysicalFloors = (f.PhysicalFloors ?? new List<PhysicalFloorsDto>()).OrderBy(p => p.Number).Select(p => new PhysicalFloor { Id = p.Id, Name = p.Name, Height = p.Height, Number = p.Number ?? 0 }).ToList()
            }).ToList();
            CurrentFloor = Floorlist.FirstOrDefault(f => f.Id == currentFloorId) ?? Floorlist.FirstOrDefault();
        }

        public static FloorData GetUpFloor(FloorData floor)
        {
            var index = IndexOf(floor);
            return index >= 0 && index + 1 < Floorlist.Count ? Floorlist[index + 1] : null;
        }

        public static FloorData GetDownFloor(FloorData floor)
        {
            var index = IndexOf(floor);
            return index > 0 ? Floorlist[index - 1] : null;
        }

        /// <summary>
        /// The current floor and every floor below it.
        /// </summary>
        public static List<FloorData> GetCurrentAndDownFloors()
        {
            var index = IndexOf(CurrentFloor);
            return index < 0 ? new List<FloorData>() : Floorlist.Take(index + 1).ToList();
        }

        private static int IndexOf(FloorData floor) => floor == null ? -1 : Floorlist.FindIndex(f => f.Id == floor.Id);
    }
}
