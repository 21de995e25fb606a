/*
 * Holds one row tagged LedPanelMessages with the message text for one device id, a message-type
 * id, integer Window and Type values, and creation, update and deletion timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("LedPanelMessages")]
	public class LedPanelMessageDto {
		[Key]
  public Guid IdLedPanelMessages { get; set; } = Guid.NewGuid();
  public Guid IdDevices { get; set; } = Guid.Empty;
  public Guid IdLedPanelMessagesType { get; set; } = Guid.Empty;
  public int Window { get; set; }
  public int Type { get; set; }
  public string Message { get; set; } = String.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
