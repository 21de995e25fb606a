/*
 * Maps an EmployeesPicture row holding an employee's image as raw bytes, keyed by a fresh Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesPicture")]
    public class EmployeePictureDto
    {
        [Key]
        public Guid IdEmployeesPictures { get; set; } = Guid.NewGuid();
        public Guid IdEmployee { get; set; }
        /// <summary>
        /// Null until assigned; no default array is created.
        /// </summary>
        public byte[] ImageBytes { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
