/*
 * Checks PeldatroPkpmManager, which writes one JSON file per typical floor into a folder, named by
 * the floor id, with that floor's members under "Members". InitStructureModel builds the files
 * from the floors and member lists. RemoveBeam and AddBeam then rewrite the file of the floor
 * given. Each test works in its own temporary folder and deletes it at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Peldatro.Plugin.Structure.Pkpm;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Rhino.Geometry;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    public class StructureTests
    {
        [Fact]
        public void Pkpm_model_follows_the_members_of_each_typical_floor()
        {
            var folder = Path.Combine(Path.GetTempPath(), "pkpm-" + Guid.NewGuid().ToString("N"));
            var manager = new PeldatroPkpmManager();
            var beams = new[]
            {
                new BeamOutputDto { Id = 7, TypicalFloorId = 1, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(6000, 0, 0)) },
                new BeamOutputDto { Id = 8, TypicalFloorId = 2, BaseCurve = new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 6000, 0)) },
            };
            // The file is read again on each call, so it sees the manager's latest write.
            Func<long, JToken> members = floor => JObject.Parse(File.ReadAllText(Path.Combine(folder, floor + ".json")))["Members"];

            // With no typical floors the model is not built, and the call returns false.
            Assert.False(manager.InitStructureModel(new List<TypicalFloorsDto>(), beams, new ShearWallOuputDto[0], new SquareColumnOutputDTO[0],
                new SlabOutputDto[0], new RoundColumnOutputDTO[0], 1, folder));
            Assert.True(manager.InitStructureModel(new[] { new TypicalFloorsDto { Id = 1, Name = "1F" }, new TypicalFloorsDto { Id = 2, Name = "2F" } }, beams,
                new ShearWallOuputDto[0], new SquareColumnOutputDTO[0], new SlabOutputDto[0], new RoundColumnOutputDTO[0], 1, folder));
            // Each beam lands in the file of its TypicalFloorId: beam 7 in floor 1 and beam 8 in
            // floor 2.
            Assert.Equal(7, (long)members(1)[0]["Id"]);
            Assert.Equal(8, (long)members(2)[0]["Id"]);

            // Removing beam 7 from floor 1 empties that file. Adding beam 9 to floor 2 leaves two
            // members there, 8 and 9.
            manager.RemoveBeam(7, 1);
            manager.AddBeam(new BeamInputDto { Id = 9, TypicalFloorId = 2 });

            Assert.Empty(members(1));
            Assert.Equal(2, members(2).Count());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Pkpm_model_keeps_every_member_added_from_concurrent_tasks()
        {
            var folder = Path.Combine(Path.GetTempPath(), "pkpm-" + Guid.NewGuid().ToString("N"));
            var manager = new PeldatroPkpmManager();
            Assert.True(manager.InitStructureModel(new[] { new TypicalFloorsDto { Id = 1, Name = "1F" } }, new BeamOutputDto[0],
                new ShearWallOuputDto[0], new SquareColumnOutputDTO[0], new SlabOutputDto[0], new RoundColumnOutputDTO[0], 1, folder));

            // 300 beams are added from thread-pool tasks running at once. All 300 must be in the
            // file afterwards, so no concurrent write may drop another's member.
            System.Threading.Tasks.Task.WaitAll(Enumerable.Range(1, 300)
                .Select(i => System.Threading.Tasks.Task.Run(() => manager.AddBeam(new BeamInputDto { Id = i, TypicalFloorId = 1 }))).ToArray());

            Assert.Equal(300, JObject.Parse(File.ReadAllText(Path.Combine(folder, "1.json")))["Members"].Count());
            Directory.Delete(folder, true);
        }
    }
}
