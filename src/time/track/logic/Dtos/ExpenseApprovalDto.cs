/*
 * Holds one row tagged ExpenseApprovals that records one employee's approval decision on one
 * expense at a given level, with a comment.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("ExpenseApprovals")]
	public class ExpenseApprovalDto {
		[Key]
  public Guid Id { get; set; } = Guid.NewGuid();
  public Guid IdExpenses { get; set; } = Guid.Empty;
  public Guid IdEmployees { get; set; } = Guid.Empty;
  public bool ApprovalStatus { get; set; }
  /// <summary>
  /// Taken from the local clock when the instance is constructed, just as CreatedAt is.
  /// </summary>
  public DateTime ApprovalDate { get; set; } = DateTime.Now;
  public int ApprovalLevel { get; set; }
  public string Comments { get; set; } = String.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
