/*
 * Field attribute that adds only a ShowEdit flag to the shared FieldBaseAttribute settings.
 */
namespace Peldatro.Abstract
{
    public class CanvasAttribute: FieldBaseAttribute
    {
        public bool ShowEdit { get; set; }
    }
}
