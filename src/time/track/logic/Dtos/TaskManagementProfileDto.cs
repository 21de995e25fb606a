/*
 * Holds a named task profile with a fresh Guid key, the value that
 * TaskManagementDto.IdTaskManagementProfile stores; CreatedAt takes local time at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TaskManagementProfile")]
    public class TaskManagementProfileDto
    {
        [Key]
        public Guid IdTaskManagementProfile { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
