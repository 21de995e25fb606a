/*
 * Maps an EmployeesDocumentsType row that links a document type Guid to an employee Guid, with a
 * random key and local creation time filled in at construction.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("EmployeesDocumentsType")]
    public class EmployeeDocumentTypeDto
    {
        [Key]
        public Guid IdEmployeesDocumentsType { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public Guid IdDocumentsType { get; set; }
        public Guid IdEmployees { get; set; }
    }
}
