/*
 * Holds one vacation-type row: a Guid key generated fresh for each new instance, and a description
 * that starts empty.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("VacationsType")]
    public class VacationTypeDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdVacationsType { get; set; } = Guid.NewGuid();
        public string VacationsDescription { get; set; } = string.Empty;
    }
}
