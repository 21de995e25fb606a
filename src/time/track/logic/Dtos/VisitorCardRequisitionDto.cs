/*
 * Records one card requisition for a visitor under a fresh Guid key. Card number, original number,
 * the hex-card string and Balance are kept as text. The Guid links to visitor, device type and
 * card profile all start as Guid.Empty.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("VisitorCardRequisition")]
    public class VisitorCardRequisitionDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdVisitorCardRequisition { get; set; } = Guid.NewGuid();
        public string CardNumber { get; set; } = string.Empty;
        /// <summary>
        /// RequisitionDate, ReturnDate and ExpiringDate are non-nullable and start at
        /// SharedUtils.GetMinimunDate(), so an unassigned date is that value rather than null.
        /// </summary>
        public DateTime RequisitionDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime ReturnDate { get; set; } = SharedUtils.GetMinimunDate();
        public Guid IdVisitor { get; set; } = Guid.Empty;
        public Guid IdDevicesType { get; set; } = Guid.Empty;
        public string OriginalNumber { get; set; } = string.Empty;
        public string Balance { get; set; } = string.Empty;
        public DateTime ExpiringDate { get; set; } = SharedUtils.GetMinimunDate();
        public Guid IdCardProfile { get; set; } = Guid.Empty;
        public string CardsInHexa { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
