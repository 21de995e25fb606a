/*
 * Holds one name and value pair tagged Parameters, alongside a DefaultValue. All three strings
 * start empty, so an unset value reads as an empty string rather than null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Parameters")]
    public class ParameterDto
    {
        [Key]
        public Guid IdParameters { get; set; } = Guid.NewGuid();
        public string DefaultValue { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
