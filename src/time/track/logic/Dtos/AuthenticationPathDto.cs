/*
 * Holds one AuthenticationPath row: a named path and the integer switches for its validations,
 * under a fresh Guid key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("AuthenticationPath")]
    public class AuthenticationPathDto
    {
        [Key]
        public Guid IdAuthenticationPath { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The four Validate switches are ints defaulting to 1 and MovementsRules defaults to 0, so
        /// a new path starts with every validation switch on.
        /// </summary>
        public int ValidateEnable { get; set; } = 1;
        public int ValidateIdentityTicketDate { get; set; } = 1;
        public int ValidateAptitudeExams { get; set; } = 1;
        public int ValidateA1 { get; set; } = 1;
        public int MovementsRules { get; set; }  = 0;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
