/*
 * Row in VisitorsSport that gives a visitor a sport period with daily and weekly entry counts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsSport")]
    public class VisitorSportDto
    {
        [Key] public Guid IdVisitorsSport { get; set; } = Guid.NewGuid();

        public Guid IdVisitors { get; set; } = Guid.Empty;

        /// <summary>
        /// Both dates begin at the same SharedUtils.GetMinimunDate value, so StartDate equals
        /// EndDate on a fresh row.
        /// </summary>
        public DateTime StartDate { get; set; } = SharedUtils.GetMinimunDate();

        public DateTime EndDate { get; set; } = SharedUtils.GetMinimunDate();

        public int DaillyEntries { get; set; } = 0;

        public int WeekEntries { get; set; } = 0;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
