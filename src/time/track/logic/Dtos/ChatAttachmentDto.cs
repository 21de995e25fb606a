/*
 * Holds a chat attachment's raw bytes with its file name, size and type. It links to a message
 * through IdChatMessages, and its Guid key is generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ChatAttachments")]
    public class ChatAttachmentDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Unlike the string fields this has no default, so it is null until assigned; FileSize is
        /// a separate field that nothing here ties to its length.
        /// </summary>
        public byte[] FileBytes { get; set; }
        public string FileName { get; set; } = string.Empty;
        public long FileSize { get; set; }
        public string FileType { get; set; } = string.Empty;
        public Guid IdChatMessages { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
