/*
 * Cost center record with a code, a name and a description, all empty by default. It has a
 * nullable IdParent Guid and a Guid key generated on construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("CostCenter")]
    public class CostCenterDto
    {
        [Key]
        public Guid IdCostCenter { get; set; } = Guid.NewGuid();
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// Nullable, so it can be null rather than Guid.Empty when no parent is set.
        /// </summary>
        public Guid? IdParent { get; set; }
        public string Name { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
