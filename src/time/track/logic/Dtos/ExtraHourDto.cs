/*
 * Maps an ExtraHours row recording a decimal Quantity of one extra-hour type for an employee Guid
 * on a Date, plus a processing date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ExtraHours")]
    public class ExtraHourDto
    {
        [Key]
        public Guid IdExtraHours { get; set; } = Guid.NewGuid();
        public DateTime Date { get; set; }
        public DateTime DateOfProccess { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid IdTypeExtraHours { get; set; }
        /// <summary>
        /// Optional, unlike IdTypeExtraHours, so the by-country type may be absent.
        /// </summary>
        public Guid? IdTypeExtraHoursByCountry { get; set; }
        public decimal Quantity { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
