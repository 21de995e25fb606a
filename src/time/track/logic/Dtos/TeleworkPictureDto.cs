/*
 * Stores one picture for an employee and a movement: ImageName, the raw ImageBytes, a Date and an
 * int Type, with a fresh Guid key and timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    
    [TableName("TeleworkPictures")]
    public class TeleworkPictureDto
    {
        [Key]
        public Guid IdTeleworkPictures { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; } = Guid.Empty;
        public Guid IdMoviments { get; set; } = Guid.Empty;
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        public string ImageName { get; set; } = "";
        /// <summary>
        /// ImageBytes starts as an empty array, not null, so a new instance holds no image data.
        /// </summary>
        public byte[] ImageBytes { get; set; } = new byte[0];
        public int Type { get; set; } = 0;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
