/*
 * Holds one reading of a card number and a task number, taken at a Date from an Ip address, with
 * Imported as an int that starts at 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    
    [TableName("TaskManagementMoviments")]
    public class TaskManagementMovimentDto
    {
        [Key]
        public Guid IdTaskManagementMoviments { get; set; } = Guid.NewGuid();
        public string CardNumber { get; set; } = "";
        public string TaskNumber { get; set; } = "";
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        public string Ip { get; set; } = "";
        /// <summary>
        /// Imported is an int, so readers compare it as a number rather than as a bool.
        /// </summary>
        public int Imported { get; set; } = 0;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
