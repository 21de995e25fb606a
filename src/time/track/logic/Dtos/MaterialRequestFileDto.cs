/*
 * Maps a MaterialRequestFiles row holding one file's name and raw bytes, attached to a material
 * request by its Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MaterialRequestFiles")]
    public class MaterialRequestFileDto
    {
        [Key]
        public Guid IdMaterialRequestFiles { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public byte[] FileBytes { get; set; }
        public string FileName { get; set; } = string.Empty;
        public Guid IdMaterialRequest { get; set; }
        /// <summary>
        /// NotMapped keeps IsNew out of the database mapping.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
