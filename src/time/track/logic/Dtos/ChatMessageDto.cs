/*
 * One chat message: its text, the conversation it belongs to, the sending employee and the send
 * date. Its Guid key is generated per instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ChatMessages")]
    public class ChatMessageDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Content { get; set; } = string.Empty;
        public Guid IdChatConversations { get; set; }
        public Guid IdEmployeeWhoSent { get; set; }
        public DateTime SendDate { get; set; }
        /// <summary>
        /// SenderName and WasRead are both NotMapped, so they are excluded from the table mapping.
        /// They hold only what callers set, and are empty and false by default.
        /// </summary>
        [NotMapped]
        public string SenderName { get; set; } = string.Empty;
        [NotMapped]
        public bool WasRead { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
