/*
 * Row in VisitorsQrCode that stores a QR code string for a visitor, with its generation date and a
 * used flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsQrCode")]
    public class VisitorQrCodeDto
    {
        [Key] public Guid Id { get; set; } = Guid.NewGuid();

        public Guid IdVisitors { get; set; } = Guid.Empty;

        public string QrCode { get; set; } = string.Empty;

        public DateTime GenerationDate { get; set; } = SharedUtils.GetMinimunDate();

        /// <summary>
        /// Starts false, so a newly created code counts as unused until this is set.
        /// </summary>
        public bool Used { get; set; } = false;

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
