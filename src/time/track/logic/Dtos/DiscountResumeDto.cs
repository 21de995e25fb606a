/*
 * Holds one row tagged DiscountsResume that ties the ids IdVisitors, IdMovimentsVisitos,
 * IdAccessSchedules and IdVisitorCardRequisition to a discount and a card number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("DiscountsResume")]
	public class DiscountResumeDto {
		[Key]
  public Guid IdDiscountsResume { get; set; } = Guid.NewGuid();
  public Guid IdVisitors { get; set; } = Guid.Empty;
  public Guid IdMovimentsVisitos { get; set; } = Guid.Empty;
  public Guid IdAccessSchedules { get; set; } = Guid.Empty;
  /// <summary>
  /// The discount is kept as text, not as a number, so any calculation must parse it first.
  /// </summary>
  public string Discount { get; set; } = String.Empty;
  public string CardNumber { get; set; } = String.Empty;
  public Guid IdVisitorCardRequisition { get; set; } = Guid.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
