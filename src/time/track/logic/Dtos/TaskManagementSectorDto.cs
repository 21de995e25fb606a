/*
 * Places one sector in a task's sequence. IdTaskManagement and IdSectors link the two,
 * OrderSectors gives the position starting at 0, and Done and IsAvailable both start false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TaskManagementSectors")]
    public class TaskManagementSectorDto
    {
        [Key]
        public Guid IdTaskManagementSectors { get; set; } = Guid.NewGuid();
        public Guid IdTaskManagement { get; set; } = Guid.Empty;
        public Guid IdSectors { get; set; } = Guid.Empty;
        public int OrderSectors { get; set; } = 0;
        public bool Done { get; set; } = false;
        public bool IsAvailable { get; set; } = false;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
