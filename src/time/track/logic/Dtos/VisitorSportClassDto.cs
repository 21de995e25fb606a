/*
 * Row in VisitorsSportClasses that links a visitor to a sport class between Start and Stop, with a
 * class limit.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsSportClasses")]
    public class VisitorSportClassDto
    {
        [Key] public Guid IdVisitorsSportClasses { get; set; } = Guid.NewGuid();

        public Guid IdVisitors { get; set; } = Guid.Empty;

        public Guid IdSportClasses { get; set; } = Guid.Empty;

        /// <summary>
        /// Start and Stop both begin at SharedUtils.GetMinimunDate, so a new row has a zero-length
        /// range until set.
        /// </summary>
        public DateTime Start { get; set; } = SharedUtils.GetMinimunDate();

        public DateTime Stop { get; set; } = SharedUtils.GetMinimunDate();

        public int ClassesLimit { get; set; } = 0;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
