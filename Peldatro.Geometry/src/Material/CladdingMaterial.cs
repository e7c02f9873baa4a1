/*
 * Describes the cladding on one face by index: material name and link, unit load, thickness and
 * type. ToString returns it as JSON.
 */
using Newtonsoft.Json;

namespace Peldatro.Geometry.Material;

public struct CladdingMaterial
{
    public int FaceIndex { get; set; }
    public string MaterialUrl { get; set; }
    public double UnitLoad { get; set; }
    public double Thickness { get; set; }
    public string MaterialName { get; set; }
    public CladdingMaterialType CladdingMaterialType { get; set; }

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
