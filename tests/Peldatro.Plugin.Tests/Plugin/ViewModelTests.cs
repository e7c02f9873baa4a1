/*
 * Checks the static FloorModel, the navigation tree of solid kinds, and MenuView's equality.
 * FloorModel.Load replaces static state shared by all tests, so each floor test loads its own list
 * before it reads CurrentFloor and Floorlist.
 */
using System.Collections.Generic;
using System.Linq;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Project.Application.Contracts.Dtos;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    public class ViewModelTests
    {
        [Fact]
        public void Floors_are_ordered_by_elevation_and_know_their_neighbours()
        {
            // The floors are given out of order, and the second argument picks the current floor
            // by id, here 2.
            FloorModel.Load(new[]
            {
                new TypicalFloorsDto { Id = 3, Name = "3F", Elevation = 6000 },
                new TypicalFloorsDto { Id = 1, Name = "1F", Elevation = 0 },
                new TypicalFloorsDto { Id = 2, Name = "2F", Elevation = 3000 },
            }, 2);

            Assert.Equal(2, FloorModel.CurrentFloor.Id);
            // Ordered by elevation the floors are 1, 2, 3, so floor 2's neighbours are 3 above and
            // 1 below. The lowest floor has no floor below, and the current-and-down list holds 1
            // and 2.
            Assert.Equal(3, FloorModel.GetUpFloor(FloorModel.CurrentFloor).Id);
            Assert.Equal(1, FloorModel.GetDownFloor(FloorModel.CurrentFloor).Id);
            Assert.Null(FloorModel.GetDownFloor(FloorModel.Floorlist[0]));
            Assert.Equal(new long[] { 1, 2 }, FloorModel.GetCurrentAndDownFloors().Select(f => f.Id));
        }

        [Fact]
        public void Loaded_floors_start_shown_and_unlocked_on_the_lowest_with_their_storeys_lowest_first()
        {
            // No floor has id 0, and the lowest floor, id 1, becomes current.
            FloorModel.Load(new[]
            {
                new TypicalFloorsDto { Id = 2, Name = "2F", Elevation = 3000, PhysicalFloors = new List<PhysicalFloorsDto> { new PhysicalFloorsDto { Id = 21, Number = 3 }, new PhysicalFloorsDto { Id = 20, Number = 2 } } },
                new TypicalFloorsDto { Id = 1, Name = "1F", Elevation = 0 },
            }, 0);

            Assert.Equal(1, FloorModel.CurrentFloor.Id);
            // A loaded floor's IsAcShow and IsStShow are left null.
            Assert.Null(FloorModel.CurrentFloor.IsAcShow);
            Assert.Null(FloorModel.CurrentFloor.IsStShow);
            // Physical floors given as 3 then 2 are sorted by Number.
            Assert.Equal(new[] { 2, 3 }, FloorModel.Floorlist[1].PhysicalFloors.Select(p => p.Number));
        }

        [Fact]
        public void The_solid_tree_holds_the_groups_the_skeleton_kinds_and_the_rails_the_workspace_looks_up()
        {
            var nodes = NavigationTrees.SolidTypeNodes();

            Assert.Equal(new[] { "土建骨架", "建筑表皮", "附属构件" }, nodes.Select(x => x.NodeName));
            var rails = nodes.First(x => x.NodeName == "附属构件").Nodes.Find(x => x.EnglishName == "Rails");
            Assert.True(rails.IsSelected && rails.IsSimpleMode);

            // The workspace's IsVisible matches a solid layer's name among the two levels under
            // "土建骨架"; unchecking the group hides every kind there.
            var skeleton = nodes.First(x => x.NodeName == "土建骨架");
            // Deselecting the group passes the state down through both levels below it.
            NavigationTrees.Select(new[] { skeleton }, false);
            var wall = skeleton.Nodes.SelectMany(x => x.Nodes).Single(x => x.EnglishName == "SolidWall");
            Assert.False(wall.IsSelected);
        }

        [Fact]
        public void A_menu_entry_finds_its_handler_by_value()
        {
            // A separate MenuView with equal names finds the entry, so MenuView keys compare by
            // value.
            var handlers = new Dictionary<MenuView, string> { { new MenuView { DisplayName = "格式刷", EnglishName = "FormatBrush" }, "brush" } };

            Assert.True(handlers.ContainsKey(new MenuView { DisplayName = "格式刷", EnglishName = "FormatBrush" }));
            Assert.False(handlers.ContainsKey(new MenuView { DisplayName = "复制", EnglishName = "Copy" }));
        }
    }
}
