/*
 * Validates and stores time-tracking movements, matches GPS coordinates to geofenced zones, looks
 * up an employee's schedule for a given day or moment, and creates or updates absences with
 * attached justification files. CheckMovementToAdd is the main path: it resolves the acting user
 * and requester, stamps a time, rejects movements inside the grace window, normalizes the movement
 * type and task, applies the employee's portal, mobile, zone, schedule and offline rules, and then
 * calls AddMovementDto. Zone rules go through GetZoneDtoByCoordinates, and schedule-based approval
 * goes through GetScheduleFromMovementDate. Every method reads its database access, global
 * parameters, logged-in details and logging prefix from the shared _logic instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;
using time.track.utils.Enums;
using static time.track.utils.Shared;

namespace time.track.logic
{
  public partial class Core
  {
    #region Variables

    /// <summary>
    /// Supplies Database, DbMethods, Parameters, EmployeeDetails, UseCloud and ClientId to every
    /// method here. No method works without it.
    /// </summary>
    readonly Logic _logic;
    private int idCoreSchedulesCount = 0;

    #endregion

    #region Metodos

    /// <summary>
    /// Returns the schedule whose dictionary key is the calendar day of date, or a new empty
    /// ScheduleDto when there is none, so callers never get null. For example, a call at 14:30 is
    /// truncated to midnight of that day before the lookup.
    /// </summary>
    public ScheduleDto GetScheduleFromDate(Guid idEmployees, DateTime date)
    {
      // Dictionary keys are compared exactly, so the time part must be removed or the ContainsKey
      // check would never match.
      date = date.Date;
      // The requested range runs from midnight of the previous day to the end of the following
      // day, three calendar days in all.
      Dictionary<DateTime, ScheduleDto> schedulesDictionary = GetSchedulesDictionary(idEmployees, date.AddDays(-1), SharedUtils.GetEndDay(date.AddDays(1)));

      if (schedulesDictionary.ContainsKey(date))
      {
        return schedulesDictionary[date];
      }
      return new ScheduleDto();
    }

    /// <summary>
    /// Selects a schedule by the moment itself rather than by its calendar date. A movement at
    /// 01:00 can therefore resolve to the previous day's schedule when that schedule's
    /// StartOfDay..EndOfDay span covers it. Both bounds are inclusive and the first match in
    /// enumeration order wins. With no match, a new empty ScheduleDto is returned instead of null.
    /// </summary>
    public ScheduleDto GetScheduleFromMovementDate(Guid idEmployees, DateTime movementDate)
    {
      foreach (KeyValuePair<DateTime, ScheduleDto> scheduleKvP in GetSchedulesDictionary(idEmployees, movementDate.Date.AddDays(-1), SharedUtils.GetEndDay(movementDate.AddDays(1))))
      {
        if (movementDate >= scheduleKvP.Value.StartOfDay && movementDate <= scheduleKvP.Value.EndOfDay)
        {
          return scheduleKvP.Value;
        }
      }

      return new ScheduleDto();
    }

    /// <summary>
    /// Returns the first zone whose circle or polygon contains the point. It fails with
    /// InvalidCoordinates, with NeedToBeInZoneForMovimentsBeAccepted when no geofence matches, or
    /// with InvalidZoneSchedule when checkHour is set and the current time falls outside the zone's
    /// hours.
    /// </summary>
    public ResultDto<ZoneDto> GetZoneDtoByCoordinates(EmployeeDto employee, string latitude, string longitude, bool checkHour)
    {
      // Only empty strings and the exact text "0" are rejected here. A value such as "0.0" passes
      // and is parsed later.
      if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude) || latitude == "0" || longitude == "0") {
        return new ResultDto<ZoneDto> { Success = false, ErrorType = ErrorType.InvalidCoordinates, ErrorMessage = Resx.CoordinatesNotValid };
      }

      Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + "Check actual employee zone: " + latitude + " " + longitude);
      List<Polygons> polygons = new List<Polygons>();
      ZoneDto zoneFinal = null;
      List<ZoneDto> zoneList;

      // Every zone is a candidate when no employee is given or the employee has AllowAllZones ==
      // 1. Otherwise only the zones assigned to that employee are searched.
      if (employee != null) {
        if(employee.AllowAllZones == 1) {
          zoneList = _logic.Database.GetAllZoneDto();
        } else {
          zoneList = _logic.Database.GetZoneListDtoByEmployee(employee.IdEmployees);
        }
      } else {
        zoneList = _logic.Database.GetAllZoneDto();
      }

      foreach (ZoneDto zone in zoneList) {
        // Each geofence row carries one coordinate pair. Rows that share IdPolygons are merged
        // into a single Polygons entry, which keeps the order in which the rows arrive, and that
        // order becomes the vertex order.
        foreach (ZoneGeofenceDto polygon in _logic.Database.GetZoneGeofenceListDtoByZone(zone.IdZones)) {
          if (!polygons.Where(x => x.idPolygons == polygon.IdPolygons).Any()) {
            polygons.Add(new Polygons() { idPolygons = polygon.IdPolygons, idZones = polygon.IdZones, type = polygon.Type, coordinates = new List<Coordinates>(), radius = polygon.Radius.ToString() });
          }  
          
          // Appends the row's coordinate to the entry created just above or to the entry created
          // by an earlier row with the same IdPolygons.
          polygons.Where(x => x.idPolygons == polygon.IdPolygons).FirstOrDefault().coordinates.Add(new Coordinates() { coordinates = polygon.Coordinates });
        }
      }

      if (polygons.Count > 0) {
        foreach (Polygons poligno in polygons) {
          // Text that fails to parse becomes 0 through the default argument of GetDouble.
          double currentLatitude = SharedUtils.GetDouble(latitude, 0);
          double currentLongitude = SharedUtils.GetDouble(longitude, 0);

          // A circle uses only its first coordinate, read as "latitude,longitude", as the centre.
          // Any further rows for it are ignored.
          if (poligno.type.Equals("circle")) {
            string[] coordinates = poligno.coordinates[0].coordinates.Split(',');
            double plgLatitude = SharedUtils.GetDouble(coordinates[0].Trim(), 0);
            double plgLongitude = SharedUtils.GetDouble(coordinates[1].Trim(), 0);
            double radius = SharedUtils.GetDouble(poligno.radius.Trim(), 0);

            // The distance is multiplied by 1000 before it is compared with radius. For example, a
            // distance of 0.25 becomes 250, which is inside a radius of 300 but outside a radius
            // of 250, because the test is strictly less-than.
            if ((Utils.GetDistance(currentLatitude, currentLongitude, plgLatitude, plgLongitude) * 1000) < (radius)) {
              zoneFinal = zoneList.Where(x => x.IdZones == poligno.idZones).FirstOrDefault();
              Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + " Found zone: " + zoneFinal.Name);
              // Stops at the first matching shape. When geofences overlap, the zone list order and
              // the row order decide which zone wins.
              break;
            }
          } else {
            // Builds the polygon with latitude as X and longitude as Y. The current point below
            // uses the same axis order, so the containment test compares like with like.
            PointF[] points = new PointF[poligno.coordinates.Count];
            points.Initialize();

            foreach (Coordinates str in poligno.coordinates) {
              string[] coordinates = str.coordinates.Split(',');
              double plgLatitude = SharedUtils.GetDouble(coordinates[0].Trim(), 0);
              double plgLongitude = SharedUtils.GetDouble(coordinates[1].Trim(), 0);
              // Each vertex is placed at the position its coordinate holds in the list.
              points[poligno.coordinates.IndexOf(str)] = new PointF((float)Convert.ToSingle(plgLatitude), (float)Convert.ToSingle(plgLongitude));
            }

            if (Utils.IsCurrentLocationInPolygon(points, new PointF(Convert.ToSingle(currentLatitude), Convert.ToSingle(currentLongitude)))) {
              zoneFinal = zoneList.Where(x => x.IdZones == poligno.idZones).FirstOrDefault();
              Log.Debug((_logic.UseCloud ? _logic.ClientId + " " : "") + " Found zone: " + zoneFinal.Name);
              break;
            }
          }
          
        }
      }

      // Reached when no polygons exist at all or when none contains the point.
      if (zoneFinal == null) {
        return new ResultDto<ZoneDto> { Success = false, ErrorType = ErrorType.NeedToBeInZoneForMovimentsBeAccepted, ErrorMessage = Resx.ItIsNotAllowedToMakeMovementsInThisAreaAtThisTime };
      }

      // Only the hour, minute and second of StartHour and EndHour are used. Both are moved onto
      // today's date on the server's local clock, not onto the GmtTime parameter.
      if (checkHour) {
        DateTime zoneStartTime = zoneFinal.StartHour;
        DateTime zoneEndTime = zoneFinal.EndHour;

        zoneStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, zoneStartTime.Hour, zoneStartTime.Minute, zoneStartTime.Second);
        zoneEndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, zoneEndTime.Hour, zoneEndTime.Minute, zoneEndTime.Second);   
    
        // Handles windows that cross midnight. For example, with start 22:00 and end 06:00, at
        // 03:00 the start moves back to yesterday 22:00, and at 23:00 the end moves forward to
        // tomorrow 06:00. Either way the window contains the current time.
        if (zoneEndTime < zoneStartTime) {
          if (DateTime.Now <= zoneEndTime) {
            zoneStartTime = zoneStartTime.AddDays(-1);
          } else {
            zoneEndTime = zoneEndTime.AddDays(1);
          }
        }

        // Both bounds are inclusive, so a movement exactly at the start or end hour is allowed.
        if (DateTime.Now < zoneStartTime || DateTime.Now > zoneEndTime) {
          return new ResultDto<ZoneDto> { Success = false, ErrorType = ErrorType.InvalidZoneSchedule, ErrorMessage = Resx.ItIsNotPermittedToMoveInThisAreaAtThisTime };
        }
      }

      return new ResultDto<ZoneDto> { Success = true, Data = zoneFinal };
    }

    /// <summary>
    /// Applies the order of checks described in the overview and returns the first failure as a
    /// ResultDto. On success it also passes that day's movements and schedule to
    /// CheckMovementsParametersDto, whose result is not used. The WebServices source bypasses every
    /// type, approval and employee-setting rule.
    /// </summary>
    public ResultDto<MovementDto> CheckMovementToAdd(Guid idEmployees, MovementSource movementSource, DateTime? date = null, Guid? movimentType = null, Guid? device = null, string photo = "", bool ignored = false, bool manuallyClassified = false, string justification = "", Guid? idUser = null, string workCode = "0", int aprovmentLevel = 1, Guid? idUserJust = null, string justificationObs = "", int insertType = 0, double latitude = 0, double longitude = 0, int automaticInOut = 0, bool approved = true, string infoString = "", Guid? idDoor = null, Guid? idMovimentsDirection = null, int doorID = -1, bool isTimeMoviment = true, bool isAccessMoviment = false, bool approvedBySuperior = true, int eventType = -1, string descriptionA = "", string descriptionB = "", string descriptionC = "", string descriptionD = "", string descriptionE = "", bool ignoreToBreakTime = false, string streetName = "", bool sentToEticadata = false, Guid? idZones = null, bool driveMovement = false, bool exported = false, Guid? idTaskManagement = null, Guid? idEmployeeWhoMadeRequest = null, bool automaticApproval = false)
    {
      ScheduleDto dayScheduleDto = null;

      // A missing employee fails before any defaulting or database writes happen.
      EmployeeDto employeeToCheck = _logic.Database.GetEmployeeDto(idEmployees);
      if(employeeToCheck == null)
      {
        return new ResultDto<MovementDto>{Success = false, ErrorType = ErrorType.EmployeeNotFound, ErrorMessage = Resx.EmployeeNotFound };
      }

      // The acting user defaults to the logged-in user, or to the Oids.idUsers constant when no
      // one is logged in.
      if (!idUser.HasValue)
        idUser = (_logic.EmployeeDetails?.User?.IdUsers) ?? Oids.idUsers;

      // When the caller does not name the requester, the requester and the automaticApproval
      // argument are both overwritten. They come from the logged-in employee if there is one,
      // otherwise from the user record of idUser. A missing user record fails with UserNotFound.
      if (!idEmployeeWhoMadeRequest.HasValue)
      {
        if (_logic.EmployeeDetails == null || _logic.EmployeeDetails.Employee == null)
        {
          UserDto user = _logic.Database.GetUserDto(idUser.Value);

          if (user != null)
          {
            idEmployeeWhoMadeRequest = user.IdEmployees;
            automaticApproval = user.AutomaticApproval;
          }
          else
            return new ResultDto<MovementDto>{Success = false, ErrorType = ErrorType.UserNotFound, ErrorMessage = Resx.UserNotFound };
        }
        else
        {
          idEmployeeWhoMadeRequest = _logic.EmployeeDetails?.Employee?.IdEmployees;
          automaticApproval = _logic.EmployeeDetails.User.AutomaticApproval;
        }
      }        

      // An explicit date is used as given. Otherwise the current UTC time is converted to the
      // system time zone id stored in GmtTime. This value may be replaced again near the end for
      // non-manual, non-offline sources.
      DateTime dtServer = date ?? TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, _logic.Parameters.ParametersDto.GmtTime);

      // A blank justification gets a default text chosen by the source, and unlisted sources get
      // the mobile text.
      if (string.IsNullOrEmpty(justification))
      {
        switch (movementSource)
        {
          case MovementSource.Device:
            justification = Resx.Device;
            break;
          case MovementSource.Portal:
            justification = "Portal";
            break;
          case MovementSource.CommandLine:
            justification = "Portal " + Resx.Request;
            break;
          case MovementSource.WebServices:
            justification = Resx.AutomaticInsAndOuts;
            break;
          case MovementSource.CheckOutAutomatically:
            justification = Resx.CheckOutAutomatically;
            break;
          default:
            justification = Resx.Mobile;
            break;
        }
      }

      // Any existing movement within plus or minus TimeBetweenMovs minutes rejects the new one.
      // For example, with a setting of 2 and a candidate at 08:01, a movement at 07:59:30 or at
      // 08:02:59 blocks it. The check uses the time before any later re-stamping.
      List<MovementDto> movementsListLast = _logic.Database.GetMovementListDto(
                                                            new List<Guid>() { idEmployees }, 
                                                            dtServer.AddMinutes(-_logic.Parameters.ParametersDto.TimeBetweenMovs), 
                                                            dtServer.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenMovs),
                                                            true, 
                                                            false
                                                          );

      if (movementsListLast != null && movementsListLast.Count > 0)
      {
        Log.Info((_logic.UseCloud ? _logic.ClientId + " " : "") + "already exists movements on parameter timebetweenmovs ");
        return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.TimeBetweenMovs, ErrorMessage = Resx.AlreadyHaveAMovementWithinTheGracePeriod };
      }

      // Web service movements keep whatever type was passed, which may be null. AddMovementDto
      // then turns null into the entry-work type.
      if (movementSource != MovementSource.WebServices)
      {
        if (!movimentType.HasValue)
        {
          movimentType = Oids.idMovimentsTypeEntryWork;
        }

        // A work-code movement turns entry types into task start and exit types into task stop. It
        // also needs a task, and the task is looked up by code only when the caller did not supply
        // one.
        if (SharedUtils.IsWorkCodeMovement(workCode))
        {
          if (movimentType == Oids.idMovimentsTypeEntryAfterBreak || movimentType == Oids.idMovimentsTypeEntryWork)
          {
            movimentType = Oids.idMovimentsTypeTaskStart;
          }
          else if (movimentType == Oids.idMovimentsTypeExitForBreak || movimentType == Oids.idMovimentsTypeExitWork)
          {
            movimentType = Oids.idMovimentsTypeTaskStop;
          }

          if (!idTaskManagement.HasValue)
          {
            TaskManagementDto taskManagementDto = _logic.Database.GetTaskManagementDtoByCode(workCode);

            if (taskManagementDto == null)
            {
              Log.Info((_logic.UseCloud ? _logic.ClientId + " " : "") + "Task not found, workcode: " + workCode);
              return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.TaskNotFound, ErrorMessage = Resx.TaskNotFound };
            }
              
            idTaskManagement = taskManagementDto.IdTaskManagement;
          }
        }
        else
        {
          // Without a work code, task start and task stop fall back to ordinary entry and exit
          // work.
          if(movimentType == Oids.idMovimentsTypeTaskStart)
            movimentType = Oids.idMovimentsTypeEntryWork;
          else if (movimentType == Oids.idMovimentsTypeTaskStop)
            movimentType = Oids.idMovimentsTypeExitWork;
        }

        // Manual sources get their approval from CheckApprovedOrNot, based on the requester, the
        // target employee and automaticApproval. This reads idEmployeeWhoMadeRequest.Value, so the
        // requester must be resolved by this point.
        if (SharedUtils.IsManualMovement(movementSource))
        {
          approved = CheckApprovedOrNot("moviments", Guid.Empty, idEmployeeWhoMadeRequest.Value, idEmployees, automaticApproval);
        }

        // This overrides the approval computed just above: mobile work-code movements stay
        // unapproved whenever the global parameter demands it.
        if (_logic.Parameters.ParametersDto.NeedMobileTaskManagementMovementsApproval && SharedUtils.IsMobileMovement(movementSource) && SharedUtils.IsWorkCodeMovement(workCode))
        {
          approved = false;
        }

        // Every employee-level rule below applies only when settings are found for the employee.
        EmployeeParameterSettings employeeParametersDto = GetEmployeeParametersDto(employeeToCheck);
        if (employeeParametersDto != null)
        {
          if (!employeeParametersDto.AllowPortalMovement && movementSource == MovementSource.Portal)
          {
            return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.NotAllowPortalMovement, ErrorMessage = Resx.NotAllowPortalMovement };
          }

          if (!employeeParametersDto.AllowMobileMovement && SharedUtils.IsMobileMovement(movementSource))
          {
            return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.NotAllowMobileMovement, ErrorMessage = Resx.NotAllowMobileMovement };
          }

          // The zone lookup always runs with the hour check on. The employee is passed only when
          // zones are mandatory; otherwise all zones are searched. Decimal commas are turned into
          // dots before the coordinates are sent as text. A coordinate of 0 formats as "0" and
          // therefore fails as invalid.
          ResultDto<ZoneDto> zoneResultDto = GetZoneDtoByCoordinates(employeeParametersDto.NeedToBeInZoneForMovimentsBeAccepted ? employeeToCheck : null, latitude.ToString().Replace(",", "."), longitude.ToString().Replace(",", "."), true);
          
          // A match replaces any idZones passed by the caller, even when zones are not mandatory.
          if (zoneResultDto.Success && zoneResultDto.Data != null) {
            idZones = zoneResultDto.Data.IdZones;
          }

          // Fails only when zones are mandatory and neither the lookup nor the caller provided a
          // zone. A zone passed in by the caller therefore satisfies this check on its own.
          if (employeeParametersDto.NeedToBeInZoneForMovimentsBeAccepted && !idZones.HasValue)
          {
            // A zone found outside its hours is reported as a schedule error. Every other lookup
            // failure is reported as not being inside a zone.
            if(zoneResultDto.ErrorType == ErrorType.InvalidZoneSchedule) {
              return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.InvalidZoneSchedule, ErrorMessage = Resx.ItIsNotPermittedToMoveInThisAreaAtThisTime };
            }
            
            Log.Info((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error getting zone: " + zoneResultDto.ErrorMessage);
            return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.NeedToBeInZoneForMovimentsBeAccepted, ErrorMessage = Resx.NeedToBeInZoneForMovimentsBeAccepted };
          }

          // When zones are mandatory, a work-code movement's task must be one of the tasks linked
          // to the zone.
          if (employeeParametersDto.NeedToBeInZoneForMovimentsBeAccepted && SharedUtils.IsWorkCodeMovement(workCode) && idZones.HasValue)
          {
            bool codigoTrabalhoValido = false;
            List<ZoneTaskManagementDto> zoneTaskList = _logic.Database.GetZoneTaskManagementListDtoByZone(idZones.Value);

            foreach (ZoneTaskManagementDto zoneTask in zoneTaskList)
            {
              if (zoneTask.IdTaskManagement == idTaskManagement)
              {
                codigoTrabalhoValido = true;
                break;
              }
            }

            if (!codigoTrabalhoValido)
              return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.TaskNotInZone, ErrorMessage = Resx.TaskNotInZone };
          }

          // Runs only while the movement is still approved. It can only withdraw approval, never
          // grant it.
          if (employeeParametersDto.RequiredApprovalMovementsOutsideSchedule && approved)
          {
            dayScheduleDto = GetScheduleFromMovementDate(idEmployees, dtServer);

            if (dayScheduleDto != null && dayScheduleDto.EmployeeHasSchedule)
            {
              // Any time before the first allowed entry or after the last allowed exit is
              // unapproved.
              if (dtServer < dayScheduleDto.StartEntryHourDate || dtServer > dayScheduleDto.StopExitHourDate)
              {
                approved = false;
              }
              else
              {
                Boolean hasValidBreak = false;

                // Each break that does not contain the time clears approval, and each break that
                // does contain it sets hasValidBreak. The check after the loop undoes the
                // clearing, so the final result is true when at least one break contains the time.
                foreach (BreakDto breakDto in dayScheduleDto.BreaksList)
                {
                  if (dtServer < breakDto.StartEntryHourDate || dtServer > breakDto.StopExitHourDate)
                  {
                    approved = false;
                  }
                  else
                  {
                    hasValidBreak = true;
                  }
                }

                // Example: with breaks 10:00–10:15 and 13:00–14:00, a movement at 13:30 fails the
                // first break and matches the second, so it ends approved. With no breaks at all,
                // approval is left unchanged.
                if (hasValidBreak && !approved)
                  approved = true;
              }
            }
          }

          // Offline sources are refused unless the employee setting allows them.
          if (SharedUtils.IsOfflineMovement(movementSource) && !employeeParametersDto.AllowOfflineMovements)
          {
            return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.OfflineMovementNotAllowed, ErrorMessage = Resx.CanNotMakeOfflineMarking };
          }

          // Unless local time is configured, sources that are neither offline nor manual are
          // re-stamped with the employee's time zone, or with the server clock when that zone is
          // blank. This replaces an explicit date argument as well.
          if (!_logic.Parameters.ParametersDto.UseLocalTime && !SharedUtils.IsOfflineMovement(movementSource) && !SharedUtils.IsManualMovement(movementSource))
          {
            dtServer = string.IsNullOrEmpty(employeeParametersDto.GmtTime) ? DateTime.Now : TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, employeeParametersDto.GmtTime);
          }
        }
      }

      // Duplicate detection, the task lookup by code and the database insert all happen inside
      // AddMovementDto.
      ResultDto<MovementDto> resultDto = AddMovementDto(dtServer, idEmployees, movementSource, movimentType, device, photo, ignored, manuallyClassified, justification, idUser, workCode, aprovmentLevel, idUserJust, justificationObs, insertType, latitude, longitude, automaticInOut, approved, infoString, idDoor, idMovimentsDirection, doorID, isTimeMoviment, isAccessMoviment, approvedBySuperior, eventType, descriptionA, descriptionB, descriptionC, descriptionD, descriptionE, ignoreToBreakTime, streetName, sentToEticadata, idZones, driveMovement, exported, idTaskManagement);

      if (resultDto.Success)
      {
        // Reuses the schedule from the approval check when one was loaded; otherwise resolves it
        // from the final timestamp.
        if (dayScheduleDto == null)
          dayScheduleDto = GetScheduleFromMovementDate(idEmployees, dtServer);

        // The day's range comes from the schedule. An empty ScheduleDto supplies whatever defaults
        // its StartOfDay and EndOfDay carry.
        CheckMovementsParametersDto(_logic.Database.GetMovementListDto(new List<Guid>() { idEmployees }, dayScheduleDto.StartOfDay, dayScheduleDto.EndOfDay, true, false), resultDto.Data, dayScheduleDto);
      }

      return resultDto;
    }

    /// <summary>
    /// Builds and inserts a movement unless GetDuplicatedMovementDto finds one for the same
    /// employee and date. Null ids are replaced by Oids defaults before the save.
    /// </summary>
    public ResultDto<MovementDto> AddMovementDto(DateTime date, Guid idEmployees, MovementSource movementSource, Guid? movimentType = null, Guid? device = null, string photo = "", bool ignored = false, bool manuallyClassified = false, string justification = "", Guid? idUser = null, string workCode = "0", int aprovmentLevel = 1, Guid? idUserJust = null, string justificationObs = "", int insertType = 0, double latitude = 0, double longitude = 0, int automaticInOut = 0, bool approved = true, string infoString = "", Guid? idDoor = null, Guid? idMovimentsDirection = null, int doorID = -1, bool isTimeMoviment = true, bool isAccessMoviment = false, bool approvedBySuperior = true, int eventType = -1, string descriptionA = "", string descriptionB = "", string descriptionC = "", string descriptionD = "", string descriptionE = "", bool ignoreToBreakTime = false, string streetName = "", bool sentToEticadata = false, Guid? idZones = null, bool driveMovement = false, bool exported = false, Guid? idTaskManagement = null)
    {
      MovementDto movementDtoCheckDuplicated = _logic.Database.GetDuplicatedMovementDto(idEmployees, date);

      if (movementDtoCheckDuplicated == null)
      {
        if (!idTaskManagement.HasValue)
        {
          int result;
          // The task lookup runs only for codes that are not integers or that are integers above
          // 10. For example, "0" and "7" skip it, while "15" and "A1" look it up. An unknown code
          // leaves the task empty.
          if (!int.TryParse(workCode, out result) || result > 10)
          {
            TaskManagementDto taskManagementDto = _logic.Database.GetTaskManagementDtoByCode(workCode);
            if (taskManagementDto != null)
              idTaskManagement = taskManagementDto.IdTaskManagement;
          }
        }

        // A missing task is stored as Guid.Empty rather than null.
        MovementDto movementDto = new MovementDto
        {
          IdEmployee = idEmployees,
          Day = date.Day,
          Month = date.Month,
          Year = date.Year,
          Date = date,
          MovimentType = movimentType ?? Oids.idMovimentsTypeEntryWork,
          Device = device ?? Oids.idDevices,
          Photo = photo,
          Ignored = ignored,
          ManualyClassified = manuallyClassified,
          Justification = justification,
          IdUser = idUser ?? Oids.idUsers,
          WorkCode = workCode,
          AprovmentLevel = aprovmentLevel,
          IdUserJust = idUserJust,
          JustificationObs = justificationObs,
          InsertType = insertType,
          Latitude = latitude,
          Longitude = longitude,
          AutomaticInOut = automaticInOut,
          Approved = approved,
          InfoString = infoString,
          IdDoor = idDoor ?? Oids.idDoors,
          IdMovimentsDirection = idMovimentsDirection ?? Oids.idMovimentsDirectionEntryExit,
          DoorID = doorID,
          IsTimeMoviment = isTimeMoviment,
          IsAccessMoviment = isAccessMoviment,
          ApprovedBySuperior = approvedBySuperior,
          EventType = eventType,
          DescriptionA = descriptionA,
          DescriptionB = descriptionB,
          DescriptionC = descriptionC,
          DescriptionD = descriptionD,
          DescriptionE = descriptionE,
          IgnoreToBreakTime = ignoreToBreakTime,
          StreetName = streetName,
          SentToEticadata = sentToEticadata,
          IdZones = idZones,
          DriveMovement = driveMovement,
          Exported = exported,
          IdTaskManagement = idTaskManagement ?? Guid.Empty,
          MovementSource = movementSource
        };

        // A failed insert returns SaveToDatabase with no data.
        if (!_logic.Database.AddMovementDto(movementDto))
          return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.SaveToDatabase, ErrorMessage = Resx.ErrorSavingToDatabase };

        return new ResultDto<MovementDto> { Success = true, Data = movementDto };
      }

      return new ResultDto<MovementDto> { Success = false, ErrorType = ErrorType.DuplicatedMovement, ErrorMessage = Resx.DoubleMovement };
    }

    /// <summary>
    /// Saves an absence, links it to the employee through DbMethods, and then attaches
    /// justification files. It returns the absence, or null when the save fails. Only the Hours and
    /// Minutes components of ts are stored, so a span of 1 day 2 hours is recorded as 2 hours.
    /// </summary>
    public AbsenceDto AddAbsence(Guid idEmployees, Guid idReasons, DateTime date, DateTime startDate, DateTime endDate, TimeSpan ts, string comments = "", bool approved = true, bool setBySoftware = false, string justify = "", bool approvedBySuperior = true, string absenceJustificationPath = "")
    {
      AbsenceDto instance = new AbsenceDto
                                {
                                  IdEmployees = idEmployees,
                                  DateOfProccess = date,
                                  StartDate = startDate,
                                  EndDate = endDate,
                                  Reason = idReasons,
                                  Comments = comments,
                                  Approved = approved,
                                  Hours = ts.Hours,
                                  Minutes = ts.Minutes,
                                  ApprovedBySuperior = approvedBySuperior,
                                  SetBySoftware = setBySoftware,
                                  Justify = justify
                                };


      // The link call and the attachments use instance.IdAbsences as it stands after AddAbsenceDto
      // returns.
      if (_logic.Database.AddAbsenceDto(instance))
      {
        _logic.DbMethods.AddEmployeesAbsences(idEmployees.ToString(), instance.IdAbsences.ToString());

        if (absenceJustificationPath != "") {
          try {
            // Paths are separated by semicolons. Paths whose file does not exist are skipped
            // without any message, and each existing file is stored with only its file name.
            string[] absenceJustificationPathFiles = absenceJustificationPath.Split(';');

            foreach (var itemTmp in absenceJustificationPathFiles) {
              if (System.IO.File.Exists(itemTmp)) {
                System.IO.FileStream fs1 = new System.IO.FileStream(itemTmp, System.IO.FileMode.Open);

                byte[] buffer = new byte[fs1.Length];
                // The file is read with a single Read call into a buffer sized to its length.
                fs1.Read(buffer, 0, (int)fs1.Length);
                fs1.Close();

                AbsencesJustificationDto justification = new AbsencesJustificationDto {
                  IdAbsences = instance.IdAbsences,
                  IdEmployees = instance.IdEmployees,
                  JustificationName = Path.GetFileName(itemTmp),
                  JustificationBytes = buffer
                };

                _logic.Database.AddAbsencesJustificationDto(justification);
              }
            }
          } catch(Exception ex) {
            string method = MethodBase.GetCurrentMethod().Name;
            string msg = (_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Error on " + method + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
            Log.Error(msg, ex);
          }
        }

        return instance;
      }
      // Null means the absence itself was not stored, so no link or attachment was attempted.
      return null;
    }

    /// <summary>
    /// Loads the absence, overwrites every editable field with the arguments, and saves it. It
    /// returns null when the absence is not found or the update fails. Files are handed to
    /// AddAbsencesJustificationDto as in AddAbsence, and unlike AddAbsence no DbMethods link call
    /// is made.
    /// </summary>
    public AbsenceDto UpdateAbsence(Guid idAbsences, Guid idEmployees, Guid idReasons, DateTime date, DateTime startDate, DateTime endDate, TimeSpan ts, string comments = "", bool approved = true, bool setBySoftware = false, string justify = "", bool approvedBySuperior = true, string absenceJustificationPath = "")
    {
      AbsenceDto updateAbsence = _logic.Database.GetAbsenceDto(idAbsences);

      if (updateAbsence != null)
      {
        updateAbsence.IdEmployees = idEmployees;
        updateAbsence.DateOfProccess = date;
        updateAbsence.StartDate = startDate;
        updateAbsence.EndDate = endDate;
        updateAbsence.Reason = idReasons;
        updateAbsence.Comments = comments;
        updateAbsence.Approved = approved;
        updateAbsence.Hours = ts.Hours;
        updateAbsence.Minutes = ts.Minutes;
        updateAbsence.ApprovedBySuperior = approvedBySuperior;
        updateAbsence.SetBySoftware = setBySoftware;
        updateAbsence.Justify = justify;


        // Attachments are processed only after a successful update, and they follow the same
        // split, skip and read rules as in AddAbsence.
        if (_logic.Database.UpdateAbsenceDto(updateAbsence)) {

          if(absenceJustificationPath != "") {
            try {
              string[] absenceJustificationPathFiles = absenceJustificationPath.Split(';');

              foreach (var itemTmp in absenceJustificationPathFiles) {
                if (File.Exists(itemTmp)) {
                  FileStream fs1 = new FileStream(itemTmp, FileMode.Open);

                  byte[] buffer = new byte[fs1.Length];
                  fs1.Read(buffer, 0, (int)fs1.Length);
                  fs1.Close();

                  AbsencesJustificationDto justification = new AbsencesJustificationDto {
                    IdAbsences = updateAbsence.IdAbsences,
                    IdEmployees = updateAbsence.IdEmployees,
                    JustificationName = Path.GetFileName(itemTmp),
                    JustificationBytes = buffer
                  };

                  _logic.Database.AddAbsencesJustificationDto(justification);
                }
              }
            } catch (Exception ex) {
              // The log entry names the current method and includes ClientId when it is not empty.
              // The updated absence is still returned.
              string method = MethodBase.GetCurrentMethod().Name;
              string msg = (_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Error on " + method + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
              Log.Error(msg, ex);
            }
          }

          return updateAbsence;
        }
      }


      // Reached both when the absence is missing and when UpdateAbsenceDto reports failure.
      return null;
    }

    #endregion
  }
}
