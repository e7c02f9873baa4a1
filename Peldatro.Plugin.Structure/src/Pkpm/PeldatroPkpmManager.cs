/*
 * Keeps the structure model in memory: members grouped by typical floor and keyed by Id, and beam
 * and slab loads keyed by member Id. It mirrors the model to one JSON file per typical floor.
 * InitStructureModel must run first, because it sets the save folder and the known floors; until
 * then no floor is known and nothing is written. Each later add, modify, remove or load setter
 * takes the shared lock, updates the maps and rewrites only the affected floor's file.
 */
using Newtonsoft.Json;
using Peldatro.Common.Json;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.Room;

namespace Peldatro.Plugin.Structure.Pkpm
{
    /// <summary>
    /// The structure model handed to PKPM: the beams, shear walls, columns and slabs of each
    /// typical floor, with their loads. PKPM itself is not part of this plug-in; the model is
    /// written to the chosen folder, one JSON file per typical floor, each time it changes.
    /// Its callers reach it through Task.Run, so its public methods run one at a time.
    /// </summary>
    public class PeldatroPkpmManager : IPeldatroStructureModel
    {
        /// <summary>
        /// Guards every map and the current floor. The public methods nest into locked helpers on
        /// the same thread, which Monitor allows.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Outer key is the typical floor Id, inner key the member Id. Only floors given to
        /// InitStructureModel get an entry.
        /// </summary>
        private readonly Dictionary<long, Dictionary<long, SketchBaseInputDto>> _floors = new Dictionary<long, Dictionary<long, SketchBaseInputDto>>();
        /// <summary>
        /// Per beam Id, the load-case list and the ILoad list, each cut to at most nLoad entries by
        /// SetBeamLoad.
        /// </summary>
        private readonly Dictionary<long, (List<int> LoadCase, List<int> ILoad)> _beamLoads = new Dictionary<long, (List<int>, List<int>)>();
        private readonly Dictionary<long, (int Dead, float Live)> _slabLoads = new Dictionary<long, (int, float)>();
        private List<TypicalFloorsDto> _typicalFloors = new List<TypicalFloorsDto>();
        private string _savePath;

        public long CurrentTypicalFloorId { get; private set; }

        public bool InitStructureModel(IEnumerable<TypicalFloorsDto> typicalFloors, IEnumerable<BeamOutputDto> beams,
            IEnumerable<ShearWallOuputDto> shearWalls, IEnumerable<SquareColumnOutputDTO> squareColumns, IEnumerable<SlabOutputDto> slabs,
            IEnumerable<RoundColumnOutputDTO> roundColumns, long currentTypicalFloorId, string pkpmSavePath)
        {
            // Loads are not cleared here, so loads set earlier for the same Ids carry over into
            // the new model.
            lock (_lock)
            {
                _typicalFloors = typicalFloors?.ToList() ?? new List<TypicalFloorsDto>();
                if (_typicalFloors.Count == 0 || string.IsNullOrWhiteSpace(pkpmSavePath))
                {
                    return false;
                }

                _savePath = pkpmSavePath;
                _floors.Clear();
                // Every floor gets an empty member map first, so that Put can place the members.
                _typicalFloors.ForEach(x => _floors[x.Id] = new Dictionary<long, SketchBaseInputDto>());
                // The Cast lets the five DTO sequences concatenate. An input that is not a
                // SketchBaseInputDto becomes null and Put skips it.
                foreach (var shape in beams.Cast<IShapeOutput>().Concat(shearWalls).Concat(squareColumns).Concat(slabs).Concat(roundColumns))
                {
                    // Members on floors that are not listed are dropped. A duplicate Id on one
                    // floor keeps the last one.
                    Put(shape.GetShapeInput() as SketchBaseInputDto);
                }

                CurrentTypicalFloorId = currentTypicalFloorId;
                // The folder must exist before the writes below; an existing folder is left as it
                // is.
                Directory.CreateDirectory(_savePath);
                SyncDataToPkpm();
                return true;
            }
        }

        public void SyncDataToPkpm()
        {
            lock (_lock)
            {
                _typicalFloors.ForEach(x => WriteFloor(x.Id));
            }
        }

        /// <summary>
        /// Writes one typical floor's members and their loads to its file.
        /// </summary>
        private void WriteFloor(long typicalFloorId)
        {
            // Callers pass only Ids present in _floors, which is built from this same list.
            var floor = _typicalFloors.First(x => x.Id == typicalFloorId);
            var members = _floors[floor.Id].Values.ToList();
            // The load maps are filtered to this floor's members. For example, a load on beam 7 of
            // floor 1 goes only into 1.json.
            var model = new
            {
                floor.Id,
                floor.Name,
                Members = members,
                BeamLoads = members.Where(x => _beamLoads.ContainsKey(x.Id)).ToDictionary(x => x.Id, x => _beamLoads[x.Id]),
                SlabLoads = members.Where(x => _slabLoads.ContainsKey(x.Id)).ToDictionary(x => x.Id, x => _slabLoads[x.Id]),
            };
            // Overwrites the file each time; floor 12 writes "12.json" in the save folder.
            File.WriteAllText(Path.Combine(_savePath, $"{floor.Id}.json"), JsonConvert.SerializeObject(model, JsonSettings.JsonSerializerSettings));
        }

        /// <summary>
        /// Appends to the caller's lists without clearing them, so nLoad counts everything loadCase
        /// ends up holding. With empty lists passed in and 3 stored cases, nLoad = 3.
        /// </summary>
        public void GetBeamLoad(BeamInputDto beamInput, ref int nLoad, List<int> loadCase, List<int> iLoad)
        {
            lock (_lock)
            {
                if (_beamLoads.TryGetValue(beamInput.Id, out var load))
                {
                    loadCase.AddRange(load.LoadCase);
                    iLoad.AddRange(load.ILoad);
                }

                nLoad = loadCase.Count;
            }
        }

        public void SetBeamLoad(BeamInputDto beamInput, ref int nLoad, List<int> loadCase, List<int> iLoad)
        {
            lock (_lock)
            {
                // Keeps the first nLoad entries of each list: with nLoad 2 and lists of 5, two are
                // kept. The load is stored even when the beam's floor is unknown.
                _beamLoads[beamInput.Id] = (loadCase.Take(nLoad).ToList(), iLoad.Take(nLoad).ToList());
                WriteFloorOf(beamInput);
            }
        }

        /// <summary>
        /// With no stored load the refs are left untouched, so the caller's values stand.
        /// </summary>
        public void GetSlabLoad(SlabInputDto slabInput, ref int deadFaceLoad, ref float liveFaceLoad)
        {
            lock (_lock)
            {
                if (_slabLoads.TryGetValue(slabInput.Id, out var load))
                {
                    (deadFaceLoad, liveFaceLoad) = load;
                }
            }
        }

        public void SetSlabLoad(SlabInputDto slabInput, int deadFaceLoad, float liveFaceLoad)
        {
            lock (_lock)
            {
                _slabLoads[slabInput.Id] = (deadFaceLoad, liveFaceLoad);
                WriteFloorOf(slabInput);
            }
        }

        /// <summary>
        /// Add and Modify both insert or overwrite by Id, so adding an existing Id replaces it.
        /// </summary>
        public void AddSlab(SlabInputDto slabInput) => Change(slabInput);
        public void RemoveSlab(long slabId, long typicalFloorId) => Remove(slabId, typicalFloorId);
        public void ModifySlab(SlabInputDto slabInput) => Change(slabInput);
        public void AddBeam(BeamInputDto beamInput) => Change(beamInput);
        public void ModifyBeam(BeamInputDto beamInput) => Change(beamInput);
        public void RemoveBeam(long beamId, long typicalFloorId) => Remove(beamId, typicalFloorId);
        public void AddShearWall(ShearWallInputDto shearWallInput) => Change(shearWallInput);
        public void ModifyShearWall(ShearWallInputDto shearWallInput) => Change(shearWallInput);
        public void RemoveShearWall(long shearWallId, long typicalFloorId) => Remove(shearWallId, typicalFloorId);
        public void AddSquareColumn(SquareColumnInputDTO squareColumnInput) => Change(squareColumnInput);
        public void ModifySquareColumn(SquareColumnInputDTO squareColumnInput) => Change(squareColumnInput);
        public void RemoveSquareColumn(long squareColumnId, long typicalFloorId) => Remove(squareColumnId, typicalFloorId);
        public void AddRoundColumn(RoundColumnInputDTO roundColumnInput) => Change(roundColumnInput);
        public void ModifyRoundColumn(RoundColumnInputDTO roundColumnInput) => Change(roundColumnInput);
        public void RemoveRoundColumn(long roundColumnId, long typicalFloorId) => Remove(roundColumnId, typicalFloorId);

        /// <summary>
        /// Only records the Id; no file is written and the writes do not use it.
        /// </summary>
        public void SetCurrentStandFloor(long typicalFloorId)
        {
            lock (_lock)
            {
                CurrentTypicalFloorId = typicalFloorId;
            }
        }

        /// <summary>
        /// Callers hold the lock. Returns false for null input or an unknown floor, so nothing is
        /// written then.
        /// </summary>
        private bool Put(SketchBaseInputDto input)
        {
            if (input == null || !_floors.TryGetValue(input.TypicalFloorId, out var members))
            {
                return false;
            }

            members[input.Id] = input;
            return true;
        }

        private void Change(SketchBaseInputDto input)
        {
            lock (_lock)
            {
                if (Put(input))
                {
                    WriteFloor(input.TypicalFloorId);
                }
            }
        }

        /// <summary>
        /// Writes only for a known floor; the loads stored just before are kept either way.
        /// </summary>
        private void WriteFloorOf(SketchBaseInputDto input)
        {
            if (_floors.ContainsKey(input.TypicalFloorId))
            {
                WriteFloor(input.TypicalFloorId);
            }
        }

        private void Remove(long id, long typicalFloorId)
        {
            lock (_lock)
            {
                // Loads are dropped and the file is rewritten only if the Id was a member of that
                // floor; the same Id on another floor is untouched.
                if (_floors.TryGetValue(typicalFloorId, out var members) && members.Remove(id))
                {
                    _beamLoads.Remove(id);
                    _slabLoads.Remove(id);
                    WriteFloor(typicalFloorId);
                }
            }
        }
    }
}
