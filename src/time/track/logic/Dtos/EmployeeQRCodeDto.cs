/*
 * Holds one row tagged EmployeesQRCode that keeps an employee's image name and image bytes, a
 * generation date and a Used flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("EmployeesQRCode")]
	public class EmployeeQRCodeDto {
		[Key]
  public Guid IdEmployeesQRCode { get; set; } = Guid.NewGuid();
  public Guid IdEmployees { get; set; } = Guid.Empty;
  public string ImageName { get; set; } = String.Empty;
  /// <summary>
  /// Starts as an empty array, not null, so reading Length on a fresh instance does not throw.
  /// </summary>
  public byte[] ImageBytes { get; set; } = new byte[] { };
  public DateTime GenerationDate { get; set; } = SharedUtils.GetMinimunDate();
  public bool Used { get; set; }
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
