/*
 * Declares what a structure model offers the commands: one-time setup from the typical floors and
 * structural elements, reading and writing beam and slab loads, and adding, modifying and removing
 * slabs, beams, shear walls and square and round columns. It also lets the caller choose the
 * current typical floor. Adds and modifications take input DTOs, while removals name an element by
 * its own id plus its typical floor id.
 */
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.Room;

using Serilog;
using System.Collections.Generic;
using Peldatro.Common;

namespace Peldatro.Plugin.Structure.Pkpm
{
    public interface IPeldatroStructureModel
    {
        void SyncDataToPkpm();
        /// <summary>
        /// A false return means setup did not complete; PkpmCommand then discards the instance, so
        /// a false result leaves no model in use.
        /// </summary>
        bool InitStructureModel(IEnumerable<TypicalFloorsDto> typicalFloors, IEnumerable<BeamOutputDto> beams,
            IEnumerable<ShearWallOuputDto> shearWalls,
            IEnumerable<Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column.SquareColumnOutputDTO> squareColumns,
            IEnumerable<SlabOutputDto> slabs,
            IEnumerable<Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column.RoundColumnOutputDTO> roundColumns,
            long currentTypicalFloorId,
            string pkpmSavePath);

        /// <summary>
        /// The load count is passed by ref so an implementation can write it back, alongside the
        /// two caller-owned lists.
        /// </summary>
        void GetBeamLoad(BeamInputDto beamInput, ref int nLoad, List<int> loadCase, List<int> iLoad);
        void SetBeamLoad(BeamInputDto beamInput, ref int nLoad, List<int> loadCase, List<int> iLoad);
        /// <summary>
        /// Dead face load is an int and live face load a float; the getter takes both by ref, the
        /// setter by value.
        /// </summary>
        void GetSlabLoad(SlabInputDto slabInput, ref int deadFaceLoad, ref float liveFaceLoad);
        void SetSlabLoad(SlabInputDto slabInput, int deadFaceLoad, float liveFaceLoad);

        void AddSlab(SlabInputDto slabInput);
        void RemoveSlab(long slabId,long typicalFloorId);
        void ModifySlab(SlabInputDto slabInput);
        void AddBeam(BeamInputDto beamInput);
        void ModifyBeam(BeamInputDto beamInput);
        void RemoveBeam(long beamId,long typicalFloorId);

        void AddShearWall(ShearWallInputDto shearWallInput);
        void ModifyShearWall(ShearWallInputDto shearWallInput);
        void RemoveShearWall(long shearWallId,long typicalFloorId);

        void AddSquareColumn(Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column.SquareColumnInputDTO squareColumnInput);
        void ModifySquareColumn(Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column.SquareColumnInputDTO squareColumnInput);
        void RemoveSquareColumn(long squareColumnId,long typicalFloorId);
        void AddRoundColumn(Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column.RoundColumnInputDTO roundColumnInput);
        void ModifyRoundColumn(Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column.RoundColumnInputDTO roundColumnInput);
        void RemoveRoundColumn(long roundColumnId,long typicalFloorId);
        /// <summary>
        /// Takes the same typical floor id that InitStructureModel receives as its current floor.
        /// </summary>
        void SetCurrentStandFloor(long typicalFloorId);
    }
}
