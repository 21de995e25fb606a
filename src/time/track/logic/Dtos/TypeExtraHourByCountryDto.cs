/*
 * Holds one country's version of an extra-hour type: links to the type and the country, plus a
 * Code, Description, NumberHours and a decimal Factor.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("TypeExtraHoursByCountry")]
    public class TypeExtraHourByCountryDto
    {
        [Key]
        public Guid IdTypeExtraHoursByCountry { get; set; } = Guid.NewGuid();
        public Guid IdTypeExtraHours { get; set; } = Guid.Empty;
        public Guid IdCountry { get; set; } = Guid.Empty;
        public string Code { get; set; } = "";
        public string Description { get; set; } = "";
        public int NumberHours { get; set; }
        /// <summary>
        /// Factor is a decimal that starts at 0; NumberHours has no initialiser, so it also starts
        /// at 0.
        /// </summary>
        public decimal Factor { get; set; } = 0.0m;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
    }
}
