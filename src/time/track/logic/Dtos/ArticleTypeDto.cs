/*
 * Holds one ArticleType row with a name and description under a fresh Guid key. CreatedAt is
 * stamped when the object is built and the other timestamps are left null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ArticleType")]
    public class ArticleTypeDto
    {
        [Key]
        public Guid IdArticleType { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
