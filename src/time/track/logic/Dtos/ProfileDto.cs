/*
 * Describes one profile row tagged Profile, with code, name, description and work type strings
 * that start empty, plus Enabled and AvailableToAllDepartments flags. IsNew is the only member
 * kept out of mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Profile")]
    public class ProfileDto
    {
        [Key]
        public Guid IdProfile { get; set; } = Guid.NewGuid();
        public bool AvailableToAllDepartments { get; set; }
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public bool Enabled { get; set; }
        /// <summary>
        /// Because NotMapped keeps IsNew out of the table, it holds only what a caller sets in
        /// memory and reads false on rows that are loaded back.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        public string Name { get; set; } = string.Empty;
        public string WorkType { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
