/*
 * Records one stretch of work on a task by an employee or machine in a sector. It holds who
 * started and who finished it, start and end dates, approval and done flags, hour totals and a
 * break flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TaskManagementEmployeesOrMachinesMovements")]
    public class TaskManagementEmployeeOrMachineMovementDto
    {
        [Key]
        public Guid IdTaskManagementEmployeesOrMachinesMovements { get; set; } = Guid.NewGuid();
        public Guid IdTaskManagement { get; set; } = Guid.Empty;
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public Guid IdMachines { get; set; } = Guid.Empty;
        public Guid IdSectors { get; set; } = Guid.Empty;
        public Guid IdEmployeesThatStarted { get; set; } = Guid.Empty;
        public Guid IdEmployeesThatFinished { get; set; } = Guid.Empty;
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        /// <summary>
        /// Approved defaults to true and Done to false, so a new movement counts as approved but
        /// unfinished.
        /// </summary>
        public bool Approved { get; set; } = true;
        public bool Done { get; set; } = false;
        /// <summary>
        /// Hour totals are DateTime values. NormalHours starts at SharedUtils.GetMinimunDate(),
        /// while the other three parse a fixed literal, so the two kinds of default need not match.
        /// </summary>
        public DateTime NormalHours { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime ExtraHours { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime BreakHours { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public DateTime DriveHours { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public bool OnBreak { get; set; } = false;
        public string Observations { get; set; } = "";
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
