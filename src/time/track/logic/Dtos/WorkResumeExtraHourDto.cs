/*
 * Extra-hours record mapped to the WorkResumeExtraHours table and tied to a work resume through
 * IdWorkResume, which stays Guid.Empty until set. The three DateTime fields default to the value
 * of GetMinimunDate from the statically imported SharedUtils, called anew for each instance.
 */
using static SharedUtils;
using time.track.Attributes;
using System.ComponentModel.DataAnnotations;
using System;

namespace time.track.logic.Dtos
{
    [TableName("WorkResumeExtraHours")]
    public class WorkResumeExtraHourDto
    {
        [Key]
        public Guid IdWorkResumeExtraHours { get; set; } = Guid.NewGuid();
        public Guid IdWorkResume { get; set; } = Guid.Empty;
        public DateTime ExtraStart { get; set; } = GetMinimunDate();
        public DateTime ExtraEnd { get; set; } = GetMinimunDate();
        public DateTime ExtraHours { get; set; } = GetMinimunDate();
        public string ValidationObs { get; set; } = "";
        public bool ExtraHoursApproved { get; set; } = false;
        public string Compensation { get; set; } = "";
        public string Fundament { get; set; } = "";
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }
}
