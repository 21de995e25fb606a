/*
 * Holds one training record for an employee: descriptive text fields, the training date, the
 * hours, and presence and efficiency answers, with timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{

    [TableName("Training")]
    public class TrainingDto
    {
        [Key]
        public Guid IdTraining { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// IdEmployee defaults to Guid.NewGuid(), not Guid.Empty, so a new training holds a random
        /// id until a real employee id is assigned.
        /// </summary>
        public Guid IdEmployee { get; set; } = Guid.NewGuid();
        public string Area { get; set; } = string.Empty;
        public string Initiative { get; set; } = string.Empty;
        public string Schedule { get; set; } = string.Empty;
        public string Entity { get; set; } = string.Empty;
        public string Certified { get; set; } = string.Empty;
        public string Theme { get; set; } = string.Empty;
        public string EntityName { get; set; } = string.Empty;
        public string ValueTraining { get; set; } = string.Empty;
        /// <summary>
        /// Date, hours, presence and efficiency are nullable with no initialiser, so null marks a
        /// value not yet given.
        /// </summary>
        public DateTime? DateTraining { get; set; }
        public int? NumberOfHours { get; set; }
        public bool? Presence { get; set; }
        public bool? Efficiency { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
