/*
 * Carries one message row tagged MaterialRequestMessages, linking an employee and a material
 * request by Guid, with a message that starts as an empty string rather than null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MaterialRequestMessages")]
    public class MaterialRequestMessageDto
    {
        [Key]
        public Guid IdMaterialRequestMessages { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; }
        public Guid IdMaterialRequest { get; set; }
        /// <summary>
        /// NotMapped keeps this flag out of the table, so a row that is read back never sets it and
        /// it stays false.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        public string Message { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
