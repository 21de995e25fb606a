/*
 * Function record tied to the Functions table, with creation, update and deletion timestamps plus
 * a selection flag kept out of the mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Functions")]
    public class FunctionDto
    {
        [Key] public Guid IdFunctions { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Set from the local clock each time an instance is built; the update and deletion stamps
        /// start null.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;

        /// <summary>
        /// NotMapped excludes this flag from the database mapping.
        /// </summary>
        [NotMapped]
        public bool IsSelected { get; set; }
    }
}
