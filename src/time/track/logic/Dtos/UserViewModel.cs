/*
 * Minimal user reference whose id and name are strings that start null.
 */
namespace time.track.logic.Dtos
{
    public class UserViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
