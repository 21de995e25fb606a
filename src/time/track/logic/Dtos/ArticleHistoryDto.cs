/*
 * Records one ArticlesHistory entry tying an article id to a barcode, a device id and a date. Date
 * starts at SharedUtils.GetMinimunDate and the ids at Guid.Empty until set.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ArticlesHistory")]
    public class ArticleHistoryDto
    {
        [Key]
        public Guid IdArticlesHistory { get; set; } = Guid.NewGuid();
        public Guid IdArticle { get; set; } = Guid.Empty;
        public string BarcodeNumber { get; set; } = string.Empty;
        public Guid IdDevice { get; set; } = Guid.Empty;
        public DateTime Date { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
