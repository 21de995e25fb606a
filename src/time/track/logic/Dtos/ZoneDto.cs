/*
 * Zone records and their links. ZoneDto is a zone with a daily time window, ZoneGeofenceDto holds
 * geofence shapes tied to a zone by IdZones, and ZoneTaskManagementDto pairs a zone with a
 * task-management id. Each of these three gets a fresh key Guid per instance and has CreatedAt set
 * at construction. The three Contingent classes have no table name and serve fixed numbered lookup
 * lists through a static GetData.
 */
using System;
using System.Collections.Generic;
using time.track.Attributes;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    [TableName("Zones")]
    public class ZoneDto
    {
        [Key]
        public Guid IdZones { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = "";
        public Guid IdEmployees { get; set; }
        /// <summary>
        /// DateTime.Parse of a time-only string, using the current culture, yields that time on the
        /// current date. The default window therefore runs from midnight to 23:59:59 of the day the
        /// object is created.
        /// </summary>
        public DateTime StartHour { get; set; } = DateTime.Parse("00:00:00");
        public DateTime EndHour { get; set; } = DateTime.Parse("23:59:59");
        /// <summary>
        /// Radius and Coordinates are kept as raw strings; no parsing or validation happens here.
        /// </summary>
        public string Radius { get; set; } = "";
        public string Coordinates { get; set; } = "";
        public bool Active { get; set; } = true;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }

    [TableName("ZonesGeofences")]
    public class ZoneGeofenceDto
    {
        [Key]
        public Guid Id { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Unlike IdZones, IdPolygons defaults to a new Guid, so each geofence gets its own polygon
        /// id unless one is assigned. IdZones stays Guid.Empty until the geofence is linked to a
        /// zone.
        /// </summary>
        public Guid IdPolygons { get; set; } = Guid.NewGuid();
        public Guid IdZones { get; set; } = Guid.Empty;
        public string Type { get; set; } = "";
        public string Radius { get; set; } = "";
        public string Coordinates { get; set; } = "";
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }

    [TableName("ZonesTaskManagement")]
    public class ZoneTaskManagementDto
    {
        [Key]
        public Guid IdZonesTaskManagement { get; set; } = Guid.NewGuid();
        public Guid IdZones { get; set; } = Guid.Empty;
        public Guid IdTaskManagement { get; set; } = Guid.Empty;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
    }

    public class ContingentPeriodDto
    {
        [Key]
        public int Period { get; set; } = 1;
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Builds a new list on each call, so callers may change it freely; Period runs from 1 to 7
        /// in list order.
        /// </summary>
        public static List<ContingentPeriodDto> GetData()
        {
            return new List<ContingentPeriodDto>()
            {
                new ContingentPeriodDto(){ Period = 1, Name = "Mensal" },
                new ContingentPeriodDto(){ Period = 2, Name = "Bimestral" },
                new ContingentPeriodDto(){ Period = 3, Name = "Trimestral" },
                new ContingentPeriodDto(){ Period = 4, Name = "Semestral" },
                new ContingentPeriodDto(){ Period = 5, Name = "Anual" },
                new ContingentPeriodDto(){ Period = 6, Name = "Ano civil" },
                new ContingentPeriodDto(){ Period = 7, Name = "Sem limite" }
            };
        }
    }

    public class ContingentDaysOrHoursDto
    {
        [Key]
        public int DaysOrHours { get; set; } = 1;
        public string Name { get; set; } = string.Empty;

        public static List<ContingentDaysOrHoursDto> GetData()
        {
            return new List<ContingentDaysOrHoursDto>()
            {
                new ContingentDaysOrHoursDto(){ DaysOrHours = 1, Name = "Dias" },
                new ContingentDaysOrHoursDto(){ DaysOrHours = 2, Name = "Horas" }
            };
        }
    }

    public class ContingentCalcValuesDto
    {
        [Key]
        public int CalcValues { get; set; } = 1;
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Follows the same pattern as the other GetData methods: a fresh list per call, with
        /// CalcValues running from 1 to 6.
        /// </summary>
        public static List<ContingentCalcValuesDto> GetData()
        {
            return new List<ContingentCalcValuesDto>()
            {
                new ContingentCalcValuesDto(){ CalcValues = 1, Name = "Fixo" },
                new ContingentCalcValuesDto(){ CalcValues = 2, Name = "Horas extra ao Domingo" },
                new ContingentCalcValuesDto(){ CalcValues = 3, Name = "Horas extra em dias uteis e feriados" },
                new ContingentCalcValuesDto(){ CalcValues = 4, Name = "Horas extra" },
                new ContingentCalcValuesDto(){ CalcValues = 5, Name = "Saldo flexível" },
                new ContingentCalcValuesDto(){ CalcValues = 6, Name = "Pausa de deslocação" }
            };
        }
    }
}
