/*
 * Holds one task record: a Guid key, links to profile, cost centre, employee, parent, machine and
 * unit, codes and names, document fields, employee limits, an icon and status flags. Every Guid
 * link except IdCostCenter defaults to Guid.Empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    
    [TableName("TaskManagement")]
    public class TaskManagementDto
    {
        [Key]
        public Guid IdTaskManagement { get; set; } = Guid.NewGuid();
        public Guid IdTaskManagementProfile { get; set; } = Guid.Empty;
        /// <summary>
        /// IdCostCenter is parsed from a fixed Guid literal on every construction instead of being
        /// set to Guid.Empty, so a new task already points at that one cost centre.
        /// </summary>
        public Guid IdCostCenter { get; set; } = Guid.Parse("623e6c22-5f51-469d-851e-818b95d5bf32");
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public string Code { get; set; } = "";
        public string CodeAuxiliar { get; set; } = "";
        public string Name { get; set; } = "";
        public string BarcodeNumber { get; set; } = "";
        public Guid IdParent { get; set; } = Guid.Empty;
        public Guid IdMachine { get; set; } = Guid.Empty;
        public Guid IdTaskManagementUnits { get; set; } = Guid.Empty;
        public string NameDevice { get; set; } = "";
        /// <summary>
        /// ExpectedHours is a DateTime rather than a TimeSpan; it is parsed from a fixed literal
        /// with the current culture on each construction.
        /// </summary>
        public DateTime ExpectedHours { get; set; } = DateTime.Parse("2000-01-01 00:00:00");
        public string Card { get; set; } = "";
        public string CodSeccao { get; set; } = "";
        public string CodExercicio { get; set; } = "";
        public string NumDoc { get; set; } = "";
        public string TipoDoc { get; set; } = "";
        public string CodSeccaoEncomenda { get; set; } = "";
        public string CodExercicioEncomenda { get; set; } = "";
        public string NumDocEncomenda { get; set; } = "";
        public string TipoDocEncomenda { get; set; } = "";
        /// <summary>
        /// Active has no initialiser and starts at 0.
        /// </summary>
        public int Active { get; set; }
        public int MinNumberEmployees { get; set; } = 0;
        public int MaxNumberEmployees { get; set; } = 0;
        public string Observations { get; set; } = "";
        public int TaskManagementIndexType { get; set; } = 0;
        public float TaskManagementIndexValue { get; set; } = 0;
        public bool SendedEticadata { get; set; } = false;
        public string IconName { get; set; } = "";
        /// <summary>
        /// IconBytes starts as an empty array, not null, so length checks work on a new task.
        /// </summary>
        public byte[] IconBytes { get; set; } = new byte[0];
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public bool OnPause { get; set; } = false;
        public bool ClosedOnSgm { get; set; } = false;
        public bool IgnoreToSgm { get; set; } = false;
    }
}
