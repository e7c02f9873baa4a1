namespace Peldatro.Plugin.UI.ViewModel
{
    /// <summary>
    /// The tabs of the navigation panel, in their order.
    /// </summary>
    public enum DesignSpaceTabIndex
    {
        Sketch = 0,
        Solid = 1,
        SpacePartitioning = 2,
        Documentation = 3
    }
}
