/*
 * Pairs a master visitor with an under visitor by Guid. Both ids start as Guid.Empty, so a new
 * instance links nothing until both are set, and only its own key is generated.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("VisitorsAssociations")]
    public class VisitorAssociationRelationDto
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdVisitorsAssociations { get; set; } = Guid.NewGuid();
        public Guid IdVisitorsMaster { get; set; } = Guid.Empty;
        public Guid IdVisitorsUnder { get; set; } = Guid.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
