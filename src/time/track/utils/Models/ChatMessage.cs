/*
 * Plain data types for chat: a message between a sender and a receiver, a room with its
 * participant ids, and an employee's live connection. Defaults set at construction give each new
 * object a fresh id and the current UTC time.
 */
using System;
using time.track.utils.Enums;

namespace time.track.utils.Models
{
    public class ChatMessage
    {
        /// <summary>
        /// A new GUID string is made per instance, so two messages built without an explicit Id
        /// never share one.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string SenderId { get; set; }
        public string SenderName { get; set; }
        public string ReceiverId { get; set; }
        public string ReceiverName { get; set; }
        public string Content { get; set; }
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        public MessageType Type { get; set; }
        public bool IsRead { get; set; } = false;
    }

    public class ChatRoom
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string Name { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so participants can be added at once.
        /// </summary>
        public System.Collections.Generic.List<string> ParticipantIds { get; set; } = new System.Collections.Generic.List<string>();
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
        public bool IsActive { get; set; } = true;
    }

    public class UserConnection
    {
        public Guid IdEmployee { get; set; }
        public string ConnectionId { get; set; }
        public string ClientId { get; set; }
        public DateTime ConnectedAt { get; set; } = DateTime.UtcNow;
        public bool IsOnline { get; set; } = true;
    }
}
