/*
 * Links an employee to a chat conversation through IdChatConversations and IdEmployee, with an
 * admin flag and a join date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ChatConversationParticipants")]
    public class ChatConversationParticipantDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdChatConversations { get; set; }
        public Guid IdEmployee { get; set; }
        public bool IsAdmin { get; set; }
        /// <summary>
        /// Non-nullable, so it holds DateTime.MinValue until assigned.
        /// </summary>
        public DateTime JoinDate { get; set; }
        /// <summary>
        /// Not mapped to a column, so it starts empty and holds only a value a caller sets.
        /// </summary>
        [NotMapped]
        public string ParticipantName { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
