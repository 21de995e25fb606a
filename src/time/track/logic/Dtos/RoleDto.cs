/*
 * Describes one role row tagged Roles with a name, a description and an IsAdmin flag. OnlyIsData
 * is stored as an int, and IsNew and OnlyIsDataBool are kept out of mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Roles")]
    public class RoleDto
    {
        [Key]
        public Guid IdRoles { get; set; } = Guid.NewGuid();
        public string Description { get; set; } = string.Empty;
        public bool IsAdmin { get; set; }
        /// <summary>
        /// This flag lives only in memory, so a role read back from the table always shows false
        /// here.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Only the value 1 reads as true through OnlyIsDataBool, so a stored 2 reads as false;
        /// writing through that property stores only 0 or 1.
        /// </summary>
        public int OnlyIsData { get; set; }
        /// <summary>OnlyIsData (1 = checked) read as a flag.</summary>
        [NotMapped]
        public bool OnlyIsDataBool { get => OnlyIsData == 1; set => OnlyIsData = value ? 1 : 0; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
