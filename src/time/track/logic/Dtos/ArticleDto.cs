/*
 * Holds one Articles row: a numbered article with a name, image, entry number and enable flag,
 * plus the Guid of its article type, under a freshly generated key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Articles")]
    public class ArticleDto
    {
        [Key]
        public Guid IdArticles { get; set; } = Guid.NewGuid();
        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Price is kept as text rather than a number, so any arithmetic on it needs parsing first.
        /// </summary>
        public string Price { get; set; } = string.Empty;
        public string Image { get; set; } = string.Empty;
        public int EntryNumber { get; set; }
        public Guid ArticleType { get; set; } = Guid.Empty;
        public bool Enable { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
