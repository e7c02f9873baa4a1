namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// An entry of an object's floating menu. Entries are keys of the menu's handler map, so two
    /// entries with the same names are the same entry.
    /// </summary>
    public class MenuView
    {
        public string DisplayName { get; set; }

        public string EnglishName { get; set; }

        public override bool Equals(object obj)
        {
            return obj is MenuView other && other.DisplayName == DisplayName && other.EnglishName == EnglishName;
        }

        public override int GetHashCode()
        {
            return ((DisplayName ?? string.Empty) + "\n" + (EnglishName ?? string.Empty)).GetHashCode();
        }
    }
}
