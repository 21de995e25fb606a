/*
 * Pairs a color value string with its display name.
 */
namespace time.track.logic.Dtos
{
    public class ColorDto
    {
        public string Value { get; set; }
        public string Name { get; set; }
    }
}
