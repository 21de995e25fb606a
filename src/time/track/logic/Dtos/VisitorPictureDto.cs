/*
 * Row in VisitorsPicture that holds one visitor image by name and as raw bytes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("VisitorsPicture")]
    public class VisitorPictureDto
    {
        [Key] public Guid IdVisitorsPictures { get; set; } = Guid.NewGuid();

        public Guid IdVisitors { get; set; } = Guid.Empty;

        public string ImageName { get; set; } = string.Empty;

        /// <summary>
        /// Starts as an empty array, so Length on a fresh instance gives 0 instead of failing on
        /// null.
        /// </summary>
        public byte[] ImageBytes { get; set; } = Array.Empty<byte>();

        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
