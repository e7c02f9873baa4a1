namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// A material picked for a face: its render material file and its two hatch patterns.
    /// </summary>
    public class MaterialView
    {
        public long Id { get; set; }

        public string MaterialName { get; set; }

        public string MaterialFileUrl { get; set; }

        public string GeneralHatchName { get; set; }

        public string GeneralHatchContent { get; set; }

        public string DetailHatchName { get; set; }

        public string DetailHatchContent { get; set; }
    }
}
