/*
 * Holds one extra-hour type with a Code, Description, NumberHours and a decimal Factor, plus two
 * NotMapped fields kept outside the column mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("TypeExtraHours")]
    public class TypeExtraHourDto
    {
        [Key]
        public Guid IdTypeExtraHours { get; set; } = Guid.NewGuid();
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public int NumberHours { get; set; }
        public decimal Factor { get; set; } = 0.00000m;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? DeletedAt { get; set; }
        /// <summary>
        /// IdTypeExtraHoursByCountry is a nullable Guid that starts null, and IsNew starts false;
        /// neither is mapped to a column.
        /// </summary>
        [NotMapped]
        public Guid? IdTypeExtraHoursByCountry { get; set; }
        [NotMapped]
        public bool IsNew { get; set; } = false;
    }
}
