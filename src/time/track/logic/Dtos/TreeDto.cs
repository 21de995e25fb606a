/*
 * Tree node linked to its parent by the nullable FatherId, with Type giving the node kind. Number
 * and Name default to null, unlike RhNumber and FatherName, which start empty.
 */
using time.track.utils.Enums;
using System;

namespace time.track.logic.Dtos
{
    public class TreeDto
    {
        public Guid Id { get; set; }
        public Guid? FatherId { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public TreeChildType Type { get; set; }
        public string RhNumber { get; set; } = string.Empty;
        public string FatherName { get; set; } = string.Empty;
    }
}
