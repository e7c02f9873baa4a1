namespace Peldatro.Plugin.Graphics;

/// <summary>
/// Marks the plug-ins of this product (GraphicsPlugin and the plug-ins built on it).
/// </summary>
public interface IPeldatroPlugin
{
}
