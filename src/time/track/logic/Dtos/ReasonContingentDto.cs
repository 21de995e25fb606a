/*
 * Join row tagged ReasonsContingent linking a contingent to a reason by Guid; an unset link stays
 * Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ReasonsContingent")]
    public class ReasonContingentDto
    {
        [Key]
        public Guid IdReasonsContingent { get; set; } = Guid.NewGuid();
        public Guid IdContingent { get; set; }
        public Guid IdReasons { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
