/*
 * Joins a chat message and an employee through IdChatMessages and IdEmployee with a ReadAt time.
 * ReadAt is DateTime.MinValue until assigned.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ChatMessageReads")]
    public class ChatMessageReadDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        public Guid IdChatMessages { get; set; }
        public Guid IdEmployee { get; set; }
        public DateTime ReadAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
