/*
 * Maps a MaterialRequest row for one employee Guid, with description, quantity and size kept as
 * strings, an integer Status and an optional options Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MaterialRequest")]
    public class MaterialRequestDto
    {
        [Key]
        public Guid IdMaterialRequest { get; set; } = Guid.NewGuid();
        public string Description { get; set; } = string.Empty;
        public Guid IdEmployees { get; set; }
        public Guid? IdMaterialRequestOptions { get; set; }
        /// <summary>
        /// NotMapped keeps this flag out of the database mapping.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        /// <summary>
        /// A string, so any text is accepted, not just numbers.
        /// </summary>
        public string Quantity { get; set; } = string.Empty;
        public string Size { get; set; } = string.Empty;
        public int Status { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
