/*
 * Applies per-movement attendance rules for one employee's day, and offers small helpers that
 * create records through the database layer. CheckMovementsParametersDto may insert an automatic
 * attendance-start movement just before a work-code movement, and may close open tasks when an
 * attendance movement comes from a time device. UpdateMovementsDto reclassifies a movement's type,
 * approval and time/access flags, and may record late-arrival or early-exit absences against a
 * reason. It writes the movement once at the end if anything changed. Both methods take a shared
 * movementsOfDay list and remove movements from it when they stop counting as approved time
 * movements, so callers see the pruned list afterwards. The remaining methods build a DTO, hand it
 * to the database, and return it on success or null otherwise; SendUsersCommand queues a device
 * command through AddCommandsDeviceDto.
 */
using DataLayer;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Web;
using time.track.logic.Dtos;
using time.track.utils;
using time.track.utils.Dtos.Helpers;
using time.track.utils.Enums;
using static time.track.utils.Shared;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static time.track.logic.Core;

namespace time.track.logic
{
    public partial class Core : ICoreLogic
    {

        /// <summary>
        /// Runs two independent rule blocks, each switched on by a global parameter, against the
        /// incoming movement and the day's movements. Every exception is caught and logged, so the
        /// caller never sees a failure. Any movement already added before the failure stays in
        /// place.
        /// </summary>
        public void CheckMovementsParametersDto(List<Dtos.MovementDto> movementsOfDay, 
            Dtos.MovementDto movement, Dtos.ScheduleDto schedule)
        {
            try
            {
                // Every log line in this file is prefixed with ClientId followed by a space, but
                // only when ClientId is not empty.
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") +
                "CheckMovementsParametersDto");

                if (_logic.Parameters.ParametersDto.AutomaticStartAssiduity)
                {
                    if (SharedUtils.IsWorkCodeMovement(movement.WorkCode))
                    {
                        // A "work" movement here is one whose WorkCode parses as an integer from
                        // -1 to 10 and that lies between StartOfDay and strictly before the
                        // current movement. For example, codes "0" and "10" count, while "11" or a
                        // non-numeric code do not.
                        List<Dtos.MovementDto> workWorkcodeDtos = movementsOfDay
                            .Where(x => int.TryParse(x.WorkCode, out int workWorkcode) && workWorkcode >= -1 && workWorkcode <= 10 && x.Date >= schedule.StartOfDay && x.Date < movement.Date).ToList();
                        if (workWorkcodeDtos != null)
                        {
                            // With no earlier work movement today, the automatic start is added
                            // only if there is also no earlier task movement (non-numeric code or
                            // above 10). In that case the current movement is the first of the
                            // day.
                            if(workWorkcodeDtos.Count == 0)
                            {
                                List<Dtos.MovementDto> taskWorkCodeDtos = movementsOfDay
                                    .Where(x => (!int.TryParse(x.WorkCode, out int taskWorkCode) || taskWorkCode > 10) && x.Date >= schedule.StartOfDay && x.Date < movement.Date).ToList();

                                if(taskWorkCodeDtos != null)
                                {
                                    if (taskWorkCodeDtos.Count == 0)
                                    {
                                        // The inserted movement is dated one second before the
                                        // triggering one so that it sorts ahead of it. It carries
                                        // work code "0" and the triggering movement's coordinates.
                                        // Latitude and Longitude are read through .Value, so both
                                        // must be set; otherwise the exception lands in the catch
                                        // below.
                                        AddMovementDto(movement.Date.AddSeconds(-1), movement.IdEmployee, MovementSource.Backoffice, null,
                                            null, "", false, true, "Inicio de assiduidade automático", null, "0", 1,
                                            null, "", 0, movement.Latitude.Value, movement.Longitude.Value, 0,
                                            true, "", null, null, -1, true, false, true, -1, "", "", "", "", "");
                                    }
                                }
                            }
                            else
                            {
                                // This takes the last match in list order, which is the latest one
                                // only when movementsOfDay is ordered by date.
                                Dtos.MovementDto lastWorkedMovementDto = workWorkcodeDtos.LastOrDefault();

                                // If the employee's last work movement was an exit, a new
                                // work-code movement restarts attendance. That happens only when
                                // no task movement lies strictly between that exit and now. If the
                                // last work movement was an entry, nothing is added.
                                if(SharedUtils.IsExitMovement(lastWorkedMovementDto.MovimentType))
                                {
                                    DateTime lastMovimentDate = lastWorkedMovementDto.Date;
                                    List<Dtos.MovementDto> taskWorkCodeDtos = movementsOfDay
                                        .Where(x => (!int.TryParse(x.WorkCode, out int taskWorkCode) || taskWorkCode > 10) && x.Date > lastMovimentDate && x.Date < movement.Date).ToList();

                                    if (taskWorkCodeDtos != null)
                                    {
                                        if (taskWorkCodeDtos.Count == 0)
                                        {
                                            AddMovementDto(movement.Date.AddSeconds(-1), movement.IdEmployee, MovementSource.Backoffice, null,
                                                null, "", false, true, "Inicio de assiduidade automático", null, "0", 1,
                                                null, "", 0, movement.Latitude.Value, movement.Longitude.Value, 0,
                                                true, "", null, null, -1, true, false, true, -1, "", "", "", "", "");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Automatic task closing applies only to movements that are not work-code
                // movements and that come from a device flagged as a time device. An unknown
                // device id yields null and skips the block.
                if (_logic.Parameters.ParametersDto.AutomaticCloseTask)
                {
                    if (!SharedUtils.IsWorkCodeMovement(movement.WorkCode))
                    {

                        var device = _logic.AuxiliarTables.Devices.FirstOrDefault(x => x.IdDevices == movement.Device);
                        if (device != null && device.IsTimeDevice)
                        {
                            // The previous movement is the last one in list order whose DateAdd is
                            // earlier than this movement's Date.
                            var previousMovementDto = movementsOfDay.Where(m => m.DateAdd < movement.Date).LastOrDefault();
                            // If that previous movement opened a task or an exterior-work exit, a
                            // task stop is inserted one second before the current movement. It
                            // reuses the previous movement's work code so the same task is the one
                            // closed.
                            if (previousMovementDto != null && (previousMovementDto.MovimentType == Oids.idMovimentsTypeExitToExteriorWork || previousMovementDto.MovimentType == Oids.idMovimentsTypeTaskStart))
                            {
                                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") +
                                    "Last employee moviment is entry task, forgot to close task. Automatic close");

                                AddMovementDto(movement.Date.AddSeconds(-1), movement.IdEmployee, MovementSource.Backoffice, Oids.idMovimentsTypeTaskStop,
                                    null, "", false, true, "Fecho de tarefa automático com movimento de assiduidade", null, previousMovementDto.WorkCode, 1,
                                    null, "", 0, movement.Latitude.Value, movement.Longitude.Value, 0,
                                    true, "", null, null, -1, true, false, true, -1, "", "", "", "", "");
                            }

                            // Independently of the check above, every open task-management record
                            // for this employee within the schedule day is closed one second
                            // before this movement. Each is marked done, taken off break, and
                            // saved one by one, with the finishers set to the assigned employees.
                            var openedActivitiesOfEmployee = _logic.Database.GetTaskManagementEmployeeOrMachineMovementListDtoToClose(
                                new List<Guid> { movement.IdEmployee },
                                schedule.StartOfDay,
                                schedule.EndOfDay);
                            if (openedActivitiesOfEmployee != null)
                            {
                                foreach (var oMovDto in openedActivitiesOfEmployee)
                                {
                                    oMovDto.EndDate = movement.Date.AddSeconds(-1);
                                    oMovDto.Done = true;
                                    oMovDto.OnBreak = false;
                                    oMovDto.IdEmployeesThatFinished = oMovDto.IdEmployees;
                                    _logic.Database.UpdateTaskManagementEmployeeOrMachineMovementDto(oMovDto);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The error is logged with the method name and stack trace and is not rethrown.
                string methodName = MethodBase.GetCurrentMethod().Name;
                string message = (_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Error on " + methodName + ": " + ex.Message + " | StackTrace: " + ex.StackTrace;
                Log.Error(message, ex);
            }
        }

        /// <summary>
        /// Collects changes in updateMovement and saves the movement once at the end. Other
        /// movements touched along the way are saved immediately inside their own branches. Callers
        /// must pass a movement that belongs to movementsOfDay for the RemoveAll calls to have any
        /// effect.
        /// </summary>
        public void UpdateMovementsDto(List<Dtos.MovementDto> movementsOfDay, Dtos.MovementDto movement,
            Guid idMovimentType, Dtos.ScheduleDto schedule,
            Dtos.EmployeeParameterSettings employeeParameters, Dtos.ReasonDto reasonDto,   List<Dtos.AbsenceWithReasonDto> employeeAbsences)
        {

            bool updateMovement = false;

            // movimento fica com o tipo do dispositivo
            if (movement.MovimentType != idMovimentType)
            {
                // The type passed in, taken from the device, overrides the type stored on the
                // movement.
                movement.MovimentType = idMovimentType;
                updateMovement = true;
            }
            // Approval is evaluated only at approval level 0 and only when the employee has a
            // schedule. The employee's own setting replaces the global one when
            // DifferentParameters is set, and exempt (Isento) schedules skip the time checks
            // entirely.
            if (movement.AprovmentLevel == 0 && schedule.EmployeeHasSchedule)
            {
               
                bool isApproved = true;
                bool requiredApprovalMovementsOutsideSchedule = _logic.Parameters.ParametersDto.RequiredApprovalMovementsOutsideSchedule;
                // Verificar se a movimentação é automática e está fora do Horário do Colaborador, automaticamente ficara com a mesma em estado Não validado
                if (employeeParameters.DifferentParameters)
                {
                    requiredApprovalMovementsOutsideSchedule = employeeParameters.RequiredApprovalMovementsOutsideSchedule;

                }

                if (requiredApprovalMovementsOutsideSchedule && !schedule.Isento)
                {
                    // A movement outside the window from StartEntryHourDate to StopExitHourDate is
                    // not approved. Inside that window, only break-exit and break-entry movements
                    // get further checks.
                    if (movement.Date < schedule.StartEntryHourDate || movement.Date > schedule.StopExitHourDate)
                    {
                        isApproved = false;
                    }
                    else if (movement.MovimentType == Oids.idMovimentsTypeEntryAfterBreak || movement.MovimentType == Oids.idMovimentsTypeExitForBreak)
                    {
                        bool isInBreak = false;

                        if (schedule.BreaksList.Count == 0)
                        {
                            // Breaks are loaded lazily and stored on the schedule object, so later
                            // calls with the same schedule reuse them.
                            schedule.BreaksList = this.GetScheduleBreaks(schedule);
                        }

                        // Each break that does not contain the movement clears isApproved, and any
                        // break that does contain it sets isInBreak. With an empty break list the
                        // movement stays approved.
                        foreach (BreakDto breakDto in schedule.BreaksList)
                        {
                            if (movement.Date < breakDto.StartEntryHourDate || movement.Date > breakDto.StopExitHourDate)
                            {
                                isApproved = false;
                            }
                            else
                            {
                                isInBreak = true;
                            }
                        }

                        // Lying inside any single break is enough for approval. For example, with
                        // breaks 10:00–10:15 and 13:00–14:00, a movement at 13:05 is rejected by
                        // the first and then re-approved here. A movement at 12:00 stays rejected.
                        if(isInBreak && !isApproved)
                        {
                            isApproved = true;
                        }
                    }

                }

                // The movement is marked for saving in this branch even when the approval result
                // did not change.
                updateMovement = true;

                movement.AprovmentLevel = 0;
                movement.Approved = isApproved;

                if (!isApproved)
                {
                    // Unapproved movements are dropped from the day list so later calculations on
                    // it ignore them.
                    movementsOfDay.RemoveAll(x => x.IdMoviments == movement.IdMoviments);
                }
            }

            // Verificar contigentes se movimento for de entrada no inicio da jornada e não existir movimento de assiduidade
            if (reasonDto != null && schedule.EmployeeHasSchedule && SharedUtils.IsWorkCodeMovement(movement.WorkCode) && employeeAbsences!=null)
            {
                // Late arrival: with no earlier work movement today and an entry after
                // EntryHourDate, the gap is an absence candidate. For example, entry hour 09:00
                // and first entry 09:40 give a candidate absence from 09:00 to 09:40 for
                // reasonDto.
                if (SharedUtils.IsEntryMovement(movement.MovimentType))
                {
                    List<Dtos.MovementDto> workWorkcodeDtos = movementsOfDay
                          .Where(x => int.TryParse(x.WorkCode, out int workWorkcode) && workWorkcode >= -1 && workWorkcode <= 10 && x.Date >= schedule.StartOfDay && x.Date < movement.Date).ToList();
                    if (workWorkcodeDtos != null)
                    {
                        if (workWorkcodeDtos.Count == 0 && movement.Date > schedule.EntryHourDate)
                        {
                            // An existing absence overlaps if it starts inside the gap, ends
                            // inside it, or covers all of it. Any overlap blocks the new absence.
                            List<Dtos.AbsenceWithReasonDto> overlappingAbsences = employeeAbsences
                                 .Where(x => (x.Absence.StartDate >= schedule.EntryHourDate && x.Absence.StartDate <= movement.Date)
                                 || (x.Absence.EndDate >= schedule.EntryHourDate && x.Absence.EndDate <= movement.Date)
                                 || (x.Absence.StartDate <= schedule.EntryHourDate && x.Absence.EndDate >= movement.Date))
                                 .ToList();
                            if(overlappingAbsences == null || overlappingAbsences.Count ==0)
                            {
                                // The absence is written only when CheckReasonsContingent returns
                                // an empty string for this employee, reason and interval.
                                string validReasonId = CheckReasonsContingent(movement.IdEmployee.ToString(), "", reasonDto.IdReasons.ToString(), schedule.EntryHourDate, movement.Date, false, true);
                                if (validReasonId == "")
                                {
                                    List<Guid> listOfAbsencesAdded;
                                    ProcessAbsencesToDB(movement.IdEmployee, schedule.EntryHourDate, movement.Date, reasonDto.IdReasons, "",
                                        true, true, Guid.Empty, false, "", true, true, out listOfAbsencesAdded);
                                }
                            }
                        }
                    }
                }
                else if (SharedUtils.IsExitMovement(movement.MovimentType))
                {
                    // Early exit mirrors the entry case. With no later work movement up to
                    // EndOfDay and an exit before ExitHourDate, the gap from the exit to
                    // ExitHourDate becomes the candidate. For example, an exit at 17:30 with an
                    // exit hour of 18:00 gives 17:30–18:00.
                    List<Dtos.MovementDto> workWorkcodeDtos = movementsOfDay
                      .Where(x => int.TryParse(x.WorkCode, out int workWorkcode) && workWorkcode >= -1 && workWorkcode <= 10 && x.Date > movement.Date && x.Date <=schedule.EndOfDay).ToList();
                    if (workWorkcodeDtos != null)
                    {
                        if (workWorkcodeDtos.Count == 0 && movement.Date < schedule.ExitHourDate)
                        {
                            List<Dtos.AbsenceWithReasonDto> overlappingAbsences = employeeAbsences
                                .Where(x => (x.Absence.StartDate >= movement.Date && x.Absence.StartDate <= schedule.ExitHourDate)
                                || (x.Absence.EndDate >= movement.Date && x.Absence.EndDate <= schedule.ExitHourDate)
                                || (x.Absence.StartDate <= movement.Date && x.Absence.EndDate >= schedule.ExitHourDate))
                                .ToList();

                            if (overlappingAbsences == null || overlappingAbsences.Count == 0)
                            {
                                string validReasonId = CheckReasonsContingent(movement.IdEmployee.ToString(), "", reasonDto.IdReasons.ToString(), movement.Date, schedule.ExitHourDate, false, true);
                                if (validReasonId == "")
                                {
                                    List<Guid> listOfAbsencesAdded;
                                    ProcessAbsencesToDB(movement.IdEmployee, movement.Date, schedule.ExitHourDate, reasonDto.IdReasons, "",
                                        true, true, Guid.Empty, false, "", true, true, out listOfAbsencesAdded);
                                }
                            }
                        }
                    }
                }
            }

            // Verificar se os movimentos são de acesso (mapa de assiduidade)
            if (_logic.Parameters.ParametersDto.AccessTimeMovimentWithWorkCode && movement.IsTimeMoviment && movement.IsAccessMoviment)
            {
                // A movement flagged as both time and access becomes a pure access movement
                // (AccessAllowed, InsertType 0) and leaves the day list. This happens when its
                // work code is anything other than "0", "1", "" or "-1".
                if (movement.WorkCode != "0" && movement.WorkCode != "1" &&
           movement.WorkCode != "" && movement.WorkCode != "-1")
                {
                    movement.InsertType = 0;
                    movement.IsTimeMoviment = false;
                    movement.IsAccessMoviment = true;
                    movement.MovimentType = Oids.idMovimentsTypeAccessAllowed;
                    updateMovement = true;
                    movementsOfDay.RemoveAll(x => x.IdMoviments == movement.IdMoviments);
                }
            }
            //ticket 934997 - funcionalidade para limpar movimentos que se sobrepoem num determinado intervalo
            else if (_logic.Parameters.ParametersDto.TimeBetweenAccessMovs > 0 && movement.IsTimeMoviment && movement.IsAccessMoviment)
            {
                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "TimeBetweenAccessMovs has value:" + _logic.Parameters.ParametersDto.TimeBetweenAccessMovs.ToString());

                // Only exits are checked. The database is searched for this employee's movements
                // from one second after the exit up to TimeBetweenAccessMovs minutes after it. For
                // example, a value of 5 and an exit at 12:00:00 give the window 12:00:01–12:05:00.
                if (SharedUtils.IsExitMovement(movement.MovimentType))
                {
                    List<Dtos.MovementDto> movementDtosInPeriodOfTime
                         = _logic.Database.GetMovementListDto(new List<Guid> { movement.IdEmployee }, movement.Date.AddSeconds(1), movement.Date.AddMinutes(_logic.Parameters.ParametersDto.TimeBetweenAccessMovs),false,false);
                    if (movementDtosInPeriodOfTime != null && movementDtosInPeriodOfTime.Count > 0)
                    {
                        bool aproveMovement = false;
                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Employee has moviments in period of time access. Update moviments to access only");


                        // Only the first movement in the window that is not manually classified is
                        // converted to access and saved; the break leaves any others untouched.
                        // The current exit is converted too only if such a movement was found, so
                        // the pair becomes access-only together.
                        foreach (Dtos.MovementDto move in movementDtosInPeriodOfTime)
                        {
                            if (!move.ManualyClassified)
                            {
                                Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Movs are not manualyClassified");
                                aproveMovement = true;
                                move.InsertType = 0;
                                move.IsTimeMoviment = false;
                                move.IsAccessMoviment = true;
                                move.MovimentType = Oids.idMovimentsTypeAccessAllowed;
                                _logic.Database.UpdateMovementDto(move);
                                movementsOfDay.RemoveAll(x => x.IdMoviments == move.IdMoviments);
                                break;

                            }
                        }
                        if (aproveMovement)
                        {
                            movement.InsertType = 0;
                            movement.IsTimeMoviment = false;
                            movement.IsAccessMoviment = true;
                            movement.MovimentType = Oids.idMovimentsTypeAccessAllowed;
                            updateMovement = true;
                            movementsOfDay.RemoveAll(x => x.IdMoviments == movement.IdMoviments);
                        }
                        else
                        {
                            Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "There are no movs not manualy classified in interval");
                        }

                    }
                    else
                    {
                        Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Employee does not have moviments in the selected time, moviment will be time moviment");
                    }
                }
                else
                {
                    Log.Debug((_logic.ClientId != "" ? _logic.ClientId + " " : "") + "Moviment is entry, don't check if is access mov");
                }
            }

            else if (movement.InsertType == 1 ||  movement.AprovmentLevel == 0)
            {
                if (movement.IsTimeMoviment && movement.IsAccessMoviment)
                {
                    updateMovement = true;
                    movement.IsTimeMoviment = false;

                    // The first and last entries are taken as the earliest and latest dates, which
                    // assumes the list is ordered by date. A movement strictly between them stays
                    // access-only.
                    List<Dtos.MovementDto> movementDtosCreatedByUser = movementsOfDay.Where(x => int.TryParse(x.WorkCode, out int workWorkcode) && workWorkcode >= -1 && workWorkcode <= 10).ToList();
                    if (movementDtosCreatedByUser != null && movementDtosCreatedByUser.Count > 0)
                    {
                        Dtos.MovementDto movementFirst = movementDtosCreatedByUser[0];
                        Dtos.MovementDto movementLast = movementDtosCreatedByUser[movementDtosCreatedByUser.Count - 1];
                        DateTime smallDate = movementFirst.Date;
                        DateTime highestDate = movementDtosCreatedByUser[movementDtosCreatedByUser.Count - 1].Date;

                        if (movement.Date <= smallDate)
                        {
                            movement.IsTimeMoviment = true;
                            movement.InsertType = (int)ManualInsertType.WorkCode;
                            
                            // A new earlier movement takes over the first position. If the old
                            // first had itself been promoted by this rule (InsertType WorkCode),
                            // it is demoted to access. For example, with work movements at 08:00
                            // (promoted) and 17:00, a new one at 07:50 becomes time and 08:00
                            // becomes access. This does not happen when only one date exists or
                            // when the dates are equal.
                            if (movementFirst.InsertType == (int)ManualInsertType.WorkCode && smallDate != highestDate && movement.Date != smallDate)
                            {

                                movementFirst.InsertType = 0;
                                movementFirst.IsTimeMoviment = false;
                                movementFirst.IsAccessMoviment = true;
                                movementFirst.MovimentType = Oids.idMovimentsTypeAccessAllowed;
                                _logic.Database.UpdateMovementDto(movementFirst);
                                movementsOfDay.RemoveAll(x => x.IdMoviments == movementFirst.IdMoviments);

                            }
                        }
                        else if (movement.Date >= highestDate)
                        {
                            movement.IsTimeMoviment = true;
                            movement.InsertType = (int)ManualInsertType.WorkCode;
                            
                            // Same takeover at the end of the day: a promoted last movement is
                            // demoted when a later movement replaces it.
                            if (movementLast.InsertType == (int)ManualInsertType.WorkCode && smallDate != highestDate && movement.Date != highestDate)
                            {

                                movementLast.InsertType = 0;
                                movementLast.IsTimeMoviment = false;
                                movementLast.IsAccessMoviment = true;
                                movementLast.MovimentType = Oids.idMovimentsTypeAccessAllowed;
                                _logic.Database.UpdateMovementDto(movementLast);
                                movementsOfDay.RemoveAll(x => x.IdMoviments == movementLast.IdMoviments);

                            }
                        }
                    }
                    else
                    {
                        // With no work-code movements at all, the movement becomes the day's time
                        // movement.
                        movement.IsTimeMoviment = true;
                        movement.InsertType = (int)ManualInsertType.WorkCode;
                        
                    }
                    // A movement still not marked as time ends up as AccessAllowed and is removed
                    // from the day list.
                    if (!movement.IsTimeMoviment)
                    {
                        movement.MovimentType = Oids.idMovimentsTypeAccessAllowed;
                        movementsOfDay.RemoveAll(x => x.IdMoviments == movement.IdMoviments);
                    }

                }
            }

            // A single save covers all changes made to the movement in this method.
            if (updateMovement)
            {
                _logic.Database.UpdateMovementDto(movement);
            }
        }

        /// <summary>
        /// Starts from the cached global list. An employee-specific list replaces it when
        /// differentTypeExtraHours is set. Otherwise a country-specific list replaces it when the
        /// country differs from Oids.idCountry and that list is not empty. Only types with a
        /// positive Factor are returned, as a new list.
        /// </summary>
        public List<Dtos.TypeExtraHourDto> GetEmployeeTypeExtraHour(Guid idEmployees, Guid idCountry, bool differentTypeExtraHours)
        {
            List<Dtos.TypeExtraHourDto> typeExtraHourDtos = _logic.AuxiliarTables.TypeExtraHours;
            if (differentTypeExtraHours)
            {
                typeExtraHourDtos = DtoMapper.ToTypeExtraHourDtoList(_logic.Database.GetEmployeeTypeExtraHourListDto(new List<Guid> { idEmployees }));
            }
            else if (idCountry != Oids.idCountry)
            {
                List<Dtos.TypeExtraHourByCountryDto> typeExtraHourDtosByCountry = _logic.Database.GetTypeExtraHourByCountryListDto(idCountry);
                if (typeExtraHourDtosByCountry != null && typeExtraHourDtosByCountry.Count > 0)
                {
                    typeExtraHourDtos = DtoMapper.ToTypeExtraHourDtoList(typeExtraHourDtosByCountry);
                }
            }

            return typeExtraHourDtos.Where(x => x.Factor > 0).ToList();
        }


        /// <summary>
        /// The DTO is returned only if the database reports that the insert succeeded; otherwise
        /// null is returned.
        /// </summary>
        public Dtos.ExtraHourDto AddExtraHoursDto(Guid idEmployees, DateTime date, DateTime dateOfProcess, decimal quantity, Guid idTypeExtraHour, Guid? idTypeExtraHourByCountry)
        {
            Dtos.ExtraHourDto extraHourDto = new Dtos.ExtraHourDto
            {
                IdEmployees = idEmployees,
                Date = date,
                DateOfProccess = dateOfProcess,
                Quantity = quantity,
                IdTypeExtraHours = idTypeExtraHour,
                IdTypeExtraHoursByCountry = idTypeExtraHourByCountry
            };
            if (_logic.Database.AddExtraHourDto(extraHourDto))
            {
                return extraHourDto;
            }
            return null;

            

        }


        /// <summary>
        /// On a successful insert the profile is also added to both in-memory profile lists, so
        /// they match the database without a reload.
        /// </summary>
        public ProfileDto AddProfileDto(string name, string description = "", string workType = "", string code = "", 
            bool availableToAllDepartments = true, bool enabled = true)
        {
            ProfileDto profileDto = new ProfileDto
            {
                Name = name,
                Description = description,
                WorkType = workType,
                Code = code,
                AvailableToAllDepartments = availableToAllDepartments,
                Enabled = enabled,
            };
            if (_logic.Database.AddProfileDto(profileDto))
            {
                _logic.AuxiliarTables.Profiles.Add(profileDto);
                _logic.EmployeeDetails.ProfileList.Add(profileDto);
                return profileDto;
            }
            return null;
        }

        /// <summary>
        /// The command is attributed to the user in EmployeeDetails, so that user must be set
        /// before calling.
        /// </summary>
        public CommandsDeviceDto AddCommandsDeviceDto(Guid idDevices, Guid idCommandsDevicesType, string description = "", string command = "")
        {
            CommandsDeviceDto commandsDeviceDto = new CommandsDeviceDto
            {
                IdDevices = idDevices,
                IdCommandsDevicesType = idCommandsDevicesType,
                IdUsers = _logic.EmployeeDetails.User.IdUsers,
                Description = description,
                Command = command
            };

            if (_logic.Database.AddCommandsDeviceDto(commandsDeviceDto))
            {
                return commandsDeviceDto;
            }
            return null;
        }
        /// <summary>
        /// Packs sixteen values, pipe-separated, into the command text in the fixed order of the
        /// format string. Booleans are written as String.Format renders them ("True"/"False"). The
        /// description names the user number, and the result of AddCommandsDeviceDto is discarded.
        /// </summary>
        public void SendUsersCommand(Guid idDevices, int number, bool hasPassword = true, bool hasCard = true, 
            bool hasFingerPrint = true, bool hasFace = true, bool hasAccess = true, int privilege = 0,
            int doorsInBio = 15, bool hasPalm = true, bool sendPassword = true, bool sendCard = true,
            bool sendFingerPrint = true, bool sendFace = true, bool sendPalm = true,
            bool sendVisibleLight = true, bool sendBioPhoto = true) 
        {
            AddCommandsDeviceDto(idDevices, Oids.idCommandsSendUser, String.Format("Enviar utilizador número {0} para o terminal", number),
                   String.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}|{13}|{14}|{15}", number, hasPassword, hasCard, 
                   hasFingerPrint, hasFace, hasAccess, privilege, doorsInBio, hasPalm, sendPassword, sendCard, sendFingerPrint, 
                   sendFace, sendPalm, sendVisibleLight, sendBioPhoto));
        }

    }
}
