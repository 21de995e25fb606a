/*
 * One conversation entry for a list, carrying a last-message preview, its time and an unread
 * counter; no property has an initializer.
 */
using System;

namespace time.track.logic.Dtos
{
    public class ConversationViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsGroup { get; set; }
        public string LastMessage { get; set; }
        public int UnreadCount { get; set; }
        public DateTime LastMessageAt { get; set; }
        public string PhotoUrl { get; set; }
    }
}
