/*
 * Holds one row tagged Expenses that records an employee's request: its type, description, status,
 * requested and approved amounts, approval level, paid flag, request date and expected payment
 * date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("Expenses")]
	public class ExpenseDto {
		[Key]
  public Guid Id { get; set; } = Guid.NewGuid();
  public Guid IdEmployees { get; set; } = Guid.Empty;
  public Guid IdExpenseTypes { get; set; } = Guid.Empty;
  public string Description { get; set; } = String.Empty;
  public int Status { get; set; } = 0;
  public decimal RequestedValue { get; set; } = 0;
  public decimal ApprovedValue { get; set; } = 0;
  public int ApprovalLevel { get; set; } = 0;
  public bool Paid { get; set; } = false;
  /// <summary>
  /// This property has no initializer, so it stays at DateTime.MinValue until set, unlike
  /// CreatedAt, which takes the local time.
  /// </summary>
  public DateTime RequestDate { get; set; }
  public DateTime? ExpectedPaymentDate { get; set; }
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

  [NotMapped]
  public bool IsNew { get; set; }

	}
}
