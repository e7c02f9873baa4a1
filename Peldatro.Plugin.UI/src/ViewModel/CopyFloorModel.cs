namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// A floor of another building to copy onto a floor of this one.
    /// </summary>
    public class CopyFloorModel
    {
        public long SourceFloorId { get; set; }

        public long DestinationFloorId { get; set; }

        public string DestinationFloorName { get; set; }
    }
}
