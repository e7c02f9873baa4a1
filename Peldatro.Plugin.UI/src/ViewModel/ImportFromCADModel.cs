namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// What the CAD import dialog chose: the layer to read and the kinds of element to make.
    /// </summary>
    public class ImportFromCADModel
    {
        public string Name { get; set; }

        public bool WallChecked { get; set; }

        public bool WallOpeningChecked { get; set; }

        public bool RoomChecked { get; set; }

        public bool ShearWallChecked { get; set; }

        public bool BeamChecked { get; set; }
    }
}
