/*
 * Combines a chat conversation, its last message and three employee rows: the creator, the last
 * sender and the other. ChatPhotoUrl and ChatName are NotMapped, so they are excluded from table
 * mapping.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace time.track.logic.Dtos
{
    public class ChatConversationAggregateDto
    {
        public EmployeeDto EmployeeWhoCreated { get; set; }
        public EmployeeDto EmployeeWhoSendLastMessage { get; set; }
        public EmployeeDto EmployeeOther { get; set; }
        public ChatConversationDto ChatConversation { get; set; }
        public ChatMessageDto LastChatMessage { get; set; }
        [NotMapped] public string ChatPhotoUrl { get; set; }
        [NotMapped] public string ChatName { get; set; }
    }
}
