/*
 * Holds the Guid key and timestamps of a Machines row, given a random key and local creation time
 * on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Machines")]
    public class MachineDto
    {
        [Key]
        public Guid IdMachines { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
