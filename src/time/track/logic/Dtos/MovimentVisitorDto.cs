/*
 * Row tagged MovimentsVisitors holding just a generated Guid key, a local creation time and update
 * and delete times that start null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("MovimentsVisitors")]
    public class MovimentVisitorDto
    {
        [Key]
        public Guid IdMovimentsVisitors { get; set; } = Guid.NewGuid();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
