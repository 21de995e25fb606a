/*
 * Chat participant with a nullable id and name plus an admin flag.
 */
namespace time.track.logic.Dtos
{
    public class ParticipantViewModel
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public bool IsAdmin { get; set; }
    }
}
