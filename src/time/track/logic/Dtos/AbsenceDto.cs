/*
 * Holds one row of the Absences table: an employee's absence with its dates, reason, length in
 * days, hours and minutes, and approval flags. Unset fields start from Oids ids,
 * SharedUtils.GetMinimunDate or a fresh Guid key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Absences")]
    public class AbsenceDto
    {
        [Key]
        public Guid IdAbsences { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Oids.idEmployee;
        public DateTime DateOfProccess { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();
        public Guid Reason { get; set; } = Oids.idReasonsFault;

        public int NumberDays { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }

        public string Comments { get; set; } = string.Empty;

        /// <summary>
        /// Both approval flags start true, so an absence built without setting them is already
        /// marked approved.
        /// </summary>
        public bool Approved { get; set; } = true;
        public bool SetBySoftware { get; set; } = false;

        public string Justify { get; set; } = string.Empty;

        public Guid IdAbsencesImport { get; set; } = Guid.Empty;

        public bool ApprovedBySuperior { get; set; } = true;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
