using System;

namespace track.Dtos
{
    /// <summary>
    /// List entry for one conversation; Id is the chat's GUID, and IsConnected reports whether the
    /// other party is online now.
    /// </summary>
    public class ChatConversationListItemDto
    {
        public Guid Id { get; set; }          // chatId (GUID)
        public string Name { get; set; }      // nome da conversa / pessoa
        public string LastMessage { get; set; }
        public DateTime? LastMessageAt { get; set; }

        public int UnreadCount { get; set; }
        public bool IsGroup { get; set; }
        public bool IsConnected { get; set; }  // para o target: está online agora?
        public bool IsSelected { get; set; }
        public string ChatPhotoUrl { get; set; }
    }
}
