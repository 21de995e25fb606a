/*
 * Describes a break type: a name, a description and a default duration held as a DateTime. It adds
 * an unmapped alias for the key and the usual creation, update and deletion stamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("BreaksType")]
    public class BreakTypeDto
    {
        [Key]
        public Guid IdBreaksType { get; set; } = Guid.NewGuid();
        public DateTime DefaultDuration { get; set; }
        public string Description { get; set; } = string.Empty;
        /// <summary>The key, under the name the pages read.</summary>
        [NotMapped]
        public Guid IdBreakType { get => IdBreaksType; set => IdBreaksType = value; }
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Set from the local DateTime.Now when the object is constructed.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
