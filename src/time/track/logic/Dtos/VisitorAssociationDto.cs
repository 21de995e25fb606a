/*
 * Records an association between two visitor cards. Each side has a card-number string and an int
 * visitor id starting at 0, unlike the Guid visitor ids in the other visitor types. The row has a
 * fresh Guid key and audit timestamps.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("VisitorAssociation")]
    public class VisitorAssociationDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdAssociations { get; set; } = Guid.NewGuid();
        public string MasterCardNumber { get; set; } = string.Empty;
        public int IdVisitorMaster { get; set; } = 0;
        public string AssociationCardNumber { get; set; } = string.Empty;
        public int IdAssociationVisitor { get; set; } = 0;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
