/*
 * Holds one current-account entry for a visitor, with Credit and Debit as strings and RegisterDate
 * and OutDate starting at SharedUtils.GetMinimunDate(). CreatedAt separately takes local
 * construction time.
 */
using System;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    /// <summary>
    /// The table name and key property keep the spelling Acount, while the class name spells
    /// Account.
    /// </summary>
    [TableName("VisitorCurrentAcount")]
    public class VisitorCurrentAccountDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdVisitorCurrentAcount { get; set; } = Guid.NewGuid();
        public Guid IdVisitors { get; set; } = Guid.Empty;
        public string Credit { get; set; } = string.Empty;
        public string Debit { get; set; } = string.Empty;
        public string Comments { get; set; } = string.Empty;
        public DateTime RegisterDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime OutDate { get; set; } = SharedUtils.GetMinimunDate();
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }

    }
}
