/*
 * Records one card-charge movement for a visitor: the card number, a Value kept as a string, and
 * its Date. Date starts at SharedUtils.GetMinimunDate() instead of the construction time that
 * CreatedAt takes.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("VisitorsCardChargeMoviments")]
    public class VisitorCardChargeMovimentDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdVisitorsCardChargeMoviments { get; set; } = Guid.NewGuid();
        public Guid IdVisitors { get; set; } = Guid.Empty;
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        public string CardNumber { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }

    }
}
