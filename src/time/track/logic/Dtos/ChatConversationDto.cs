/*
 * Chat conversation record holding the creating employee, a group flag, a name and the
 * last-message time. Its Guid key is generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ChatConversations")]
    public class ChatConversationDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdEmployeeWhoCreated { get; set; }
        public bool IsGroup { get; set; }
        public DateTime? LastMessageAt { get; set; }
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// NotMapped, so it is left out of the table mapping and stays 0 unless a caller fills it
        /// in.
        /// </summary>
        [NotMapped]
        public int UnreadCount { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
