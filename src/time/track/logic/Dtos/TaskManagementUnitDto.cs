/*
 * Holds a named unit with a fresh Guid key, the value that TaskManagementDto.IdTaskManagementUnits
 * stores; new instances get CreatedAt from local time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TaskManagementUnits")]
    public class TaskManagementUnitDto
    {
        [Key]
        public Guid IdTaskManagementUnits { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
