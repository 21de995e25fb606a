/*
 * Holds one row tagged ExpenseAttachments that stores a file name and the file bytes for one
 * expense id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("ExpenseAttachments")]
	public class ExpenseAttachmentDto {
		[Key]
  public Guid Id { get; set; } = Guid.NewGuid();
  public Guid IdExpenses { get; set; } = Guid.Empty;
  public string FileName { get; set; } = String.Empty;
  public byte[] FileBytes { get; set; } = new byte[] { };
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

  /// <summary>
  /// NotMapped keeps IsNew and IsDeleted out of the database mapping, so both flags exist only in
  /// memory on the instance.
  /// </summary>
  [NotMapped]
  public bool IsNew { get; set; }

  [NotMapped]
  public bool IsDeleted { get; set; }

	}
}
