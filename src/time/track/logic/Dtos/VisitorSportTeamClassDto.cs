/*
 * Row in VisitorsSportTeamClasses that links a visitor to a team class for a Start to Stop period.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsSportTeamClasses")]
    public class VisitorSportTeamClassDto
    {
        [Key] public Guid IdVisitorsSportTeamClasses { get; set; } = Guid.NewGuid();

        public Guid IdVisitors { get; set; } = Guid.Empty;

        public Guid IdSportTeamClasses { get; set; } = Guid.Empty;

        /// <summary>
        /// Both bounds share the SharedUtils.GetMinimunDate default, so the period has zero length
        /// until assigned.
        /// </summary>
        public DateTime Start { get; set; } = SharedUtils.GetMinimunDate();

        public DateTime Stop { get; set; } = SharedUtils.GetMinimunDate();

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
