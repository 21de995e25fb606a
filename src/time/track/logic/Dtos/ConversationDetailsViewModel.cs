/*
 * Conversation summary for a details view; ParticipantsNames keeps participant names as one
 * string.
 */
namespace time.track.logic.Dtos
{
    public class ConversationDetailsViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsGroup { get; set; }
        public string ParticipantsNames { get; set; }
    }
}
