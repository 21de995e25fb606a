/*
 * Maps a Groups row with a code, a name, a description, an Enable flag and two integer entry
 * counts, one daily and one weekly.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Groups")]
    public class GroupDto
    {
        [Key]
        public Guid IdGroups { get; set; } = Guid.NewGuid();
        public string Code { get; set; } = string.Empty;
        /// <summary>
        /// Both entry counts default to 0, and Enable defaults to false.
        /// </summary>
        public int DaillyEntries { get; set; }
        public string Description { get; set; } = string.Empty;
        public bool Enable { get; set; }
        public string Name { get; set; } = string.Empty;
        public int WeekEntries { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
