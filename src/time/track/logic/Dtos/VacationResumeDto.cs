/*
 * Keeps one per-employee, per-Year vacation summary row tagged VacationsResume, holding float
 * Total, Used and Older figures, notes and approval flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VacationsResume")]
    public class VacationResumeDto
    {
        [Key]
        public Guid IdVacationsResume { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; }
        /// <summary>
        /// IsNew is kept out of mapping, so it reflects only what a caller set in memory.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        public bool ManualyClassified { get; set; }
        public string Notes { get; set; } = string.Empty;
        public float Older { get; set; }
        public bool OlderApproved { get; set; }
        /// <summary>
        /// Total and Used are stored as separate floats, and no remaining balance is derived from
        /// them in this class.
        /// </summary>
        public float Total { get; set; }
        public float Used { get; set; }
        public int Year { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
