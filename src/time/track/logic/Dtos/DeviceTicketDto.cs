/*
 * Holds one row tagged DevicesTickets that stores, for one device id, four printer names, a
 * template location and a printer driver name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("DevicesTickets")]
	public class DeviceTicketDto {
		[Key]
  public Guid IdDevicesTickets { get; set; } = Guid.NewGuid();
  public Guid IdDevices { get; set; } = Guid.Empty;
  /// <summary>
  /// There is one printer-name property for each button number from 1 to 4, and all four start as
  /// empty strings rather than null.
  /// </summary>
  public string PrinterNameButton1 { get; set; } = String.Empty;
  public string PrinterNameButton2 { get; set; } = String.Empty;
  public string PrinterNameButton3 { get; set; } = String.Empty;
  public string PrinterNameButton4 { get; set; } = String.Empty;
  public string TemplateLocation { get; set; } = String.Empty;
  public string PrinterDriver { get; set; } = String.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
