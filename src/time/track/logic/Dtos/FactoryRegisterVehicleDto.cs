/*
 * Holds one row tagged FactoryRegisterVehicles that describes one vehicle record: plate, operation
 * and weighing type, arrival, load and finish times, weight values, operator, place, product and
 * client names, an integer state, and a set of document fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos {

	[TableName("FactoryRegisterVehicles")]
	public class FactoryRegisterVehicleDto {
		[Key]
  public Guid IdFactoryRegisterVehicles { get; set; } = Guid.NewGuid();
  public string OperationType { get; set; } = String.Empty;
  public string Plate { get; set; } = String.Empty;
  /// <summary>
  /// ArriveTime, LoadTime and FinishTime all default to SharedUtils.GetMinimunDate() rather than to
  /// the DateTime default value.
  /// </summary>
  public DateTime ArriveTime { get; set; } = SharedUtils.GetMinimunDate();
  /// <summary>
  /// Weight, WeightNet, Tare and LastWeight are held as strings, so any arithmetic on them must
  /// parse them first.
  /// </summary>
  public string Weight { get; set; } = String.Empty;
  public string WeightNet { get; set; } = String.Empty;
  public string Tare { get; set; } = String.Empty;
  public string LastWeight { get; set; } = String.Empty;
  public DateTime LoadTime { get; set; } = SharedUtils.GetMinimunDate();
  public DateTime FinishTime { get; set; } = SharedUtils.GetMinimunDate();
  public string Operator { get; set; } = String.Empty;
  public string Place { get; set; } = String.Empty;
  public string Product { get; set; } = String.Empty;
  public string ClientProvider { get; set; } = String.Empty;
  public int State { get; set; }
  public string WeighingType { get; set; } = String.Empty;
  public bool Finished { get; set; }
  public string TicketNumber { get; set; } = String.Empty;
  /// <summary>
  /// CorrectedPlate and BackPlate are stored separately from Plate, and nothing in this class keeps
  /// the three in step.
  /// </summary>
  public string CorrectedPlate { get; set; } = String.Empty;
  public bool Tareavel { get; set; }
  /// <summary>
  /// These document fields are all strings that default to empty.
  /// </summary>
  public string CodigoDocumento { get; set; } = String.Empty;
  public string CodigoSerie { get; set; } = String.Empty;
  public string NumeroDoc { get; set; } = String.Empty;
  public string NDocOrig { get; set; } = String.Empty;
  public string DescEntidade { get; set; } = String.Empty;
  public string NTalao { get; set; } = String.Empty;
  public string Origem { get; set; } = String.Empty;
  public string TipoDocumento { get; set; } = String.Empty;
  public bool Impressao { get; set; }
  public string BackPlate { get; set; } = String.Empty;
  public DateTime? UpdatedAt { get; set; }
  public DateTime? CreatedAt { get; set; } = DateTime.Now;
  public DateTime? DeletedAt { get; set; }

	}
}
