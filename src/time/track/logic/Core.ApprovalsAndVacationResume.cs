/*
 * Decides whether approval requests are approved, records approvers on stored approval and
 * tracking-request rows, and keeps each employee's yearly vacation summary up to date. Rules come
 * from the shared `_logic.Parameters.ParametersDto` flags, absence reasons from
 * `_logic.AuxiliarTables.Reasons`, and all reads and writes go through `_logic.Database`.
 * `CheckApprovedOrNot` reads the approval row that `AddOrUpdateApprovals` writes, so the approver
 * counts and levels that one stores are what the other compares against. `RefreshVacationsResume`
 * falls back to `CalcVacationsResume` when no summary row exists yet. Most methods log exceptions
 * with the client id prefix in cloud mode and return a default instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using log4net;
using time.track.logic.Dtos;
using Newtonsoft.Json;
using time.track.utils;

namespace time.track.logic
{
    public partial class Core
    {
        /// <summary>
        /// Checl if a request are approved or not
        /// </summary>
        /// <param name="type">type of request</param>
        /// <param name="idGeneral">id of request</param>
        /// <param name="idEmployeeMakesRequest">id of employee that make the request</param>
        /// <param name="idEmployeeForWichIsRequest">id of employee for wich is the request for</param>
        /// <param name="automaticApproval">if it's to automatic aproval</param>
        /// <param name="insert">It's just to insert or not</param>
        /// <param name="isToApprove">It's to aprove</param>
        /// <param name="idReason">if it's absence, the reason of absence</param>
        /// <returns>true it's aproved or false it's nto approved</returns>
        public bool CheckApprovedOrNot(string type, Guid idGeneral, Guid idEmployeeMakesRequest, Guid idEmployeeForWichIsRequest, bool automaticApproval, bool insert = false, bool isToApprove = true, Guid? idReason = null)
        {
            // Stays false unless a branch below sets it, so an exception caught further down also
            // yields "not approved".
            var aprroved = false;

            try
            {
                // A request an employee makes for themselves skips every approval rule and takes
                // the caller's `automaticApproval` flag as the result.
                if (idEmployeeForWichIsRequest == idEmployeeMakesRequest)
                {
                    aprroved = automaticApproval;
                }
                else
                {
                    // On insert no stored row exists yet, so a blank `ApprovalDto` stands in; its
                    // level and approval count start from their defaults.
                    var approvalDto = (!insert ? _logic.Database.GetApprovalDto(idGeneral) : null) ?? new ApprovalDto();
                    // If approval is not required for this type, including any type string not
                    // listed here, the request is approved at once in the final else.
                    if (type == "vacations" && _logic.Parameters.ParametersDto.ApprovalVacationsRequired
                        || type == "absences" && _logic.Parameters.ParametersDto.ApprovalAbsencesRequired
                        || type == "moviments" && _logic.Parameters.ParametersDto.ApprovalMovimentsRequired
                        || type == "extraHours" && _logic.Parameters.ParametersDto.ApprovalExtraHoursRequired
                        || type == "newEmployee" && _logic.Parameters.ParametersDto.ApprovalNewEmployeesRequired
                        || type == "editEmployee" && _logic.Parameters.ParametersDto.ApprovalEditEmployeesRequired
                        || type == "deleteEmployee" && _logic.Parameters.ParametersDto.ApprovalDeleteEmployeesRequired)
                    {
                        // Level-based approval applies only to vacations, absences, movements and
                        // extra hours; the employee types always fall through to the count-based
                        // branch.
                        if (_logic.Parameters.ParametersDto.ApprovalByLevels
                            && (type == "vacations" && _logic.Parameters.ParametersDto.ApprovalByLevelsVacations
                                || type == "absences" && _logic.Parameters.ParametersDto.ApprovalByLevelsAbsences
                                || type == "moviments" && _logic.Parameters.ParametersDto.ApprovalByLevelsMoviments
                                || type == "extraHours" && _logic.Parameters.ParametersDto.ApprovalByLevelsExtraHours))
                        {
                            // Local copy of the stored level; raising it below changes only this
                            // check, not the saved row.
                            var levelOfApproval = approvalDto.LevelOfApproval;
                            // -1 means the reason sets no level cap, which turns off the second
                            // approval test below.
                            var levelOfApprovalReason = -1;

                            if (type == "absences")
                            {
                                if (idReason != null)
                                {
                                    //nivel de aprovação do motivo
                                    var reason = _logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.IdReasons == idReason);
                                    // A reason marked `AllSuperiorLevels` needs the full chain of
                                    // superiors, so its custom levels are ignored.
                                    if (reason != null && !reason.AllSuperiorLevels)
                                    {
                                        // Only the last comma-separated entry is used as the level
                                        // that is enough to approve. For example "1,2" gives 2.
                                        var customApprovalLeve =
                                            reason.CustomApprovalLevels.Split(',');
                                        if (customApprovalLeve.Length > 0)
                                        {
                                            // An entry that does not parse resets the cap to -1,
                                            // so the reason then adds no shortcut.
                                            if (!int.TryParse(customApprovalLeve[customApprovalLeve.Length - 1],
                                                    out levelOfApprovalReason))
                                            {
                                                levelOfApprovalReason = -1;
                                            }
                                        }
                                    }
                                }
                            }
                            

                            // The superiors list of the employee the request is for drives the
                            // comparison: each entry carries a superior id and that superior's
                            // level.
                            var employeesSuperior = _logic.Database.GetEmployeeSuperiorListDtoByEmployee(idEmployeeForWichIsRequest);

                            // When the caller is not approving, the stored level is checked as it
                            // stands, without crediting the caller's level.
                            if (isToApprove)
                            {
                                foreach (var employeeSuperior in employeesSuperior)
                                {
                                    // The caller's level counts only when it is above the level
                                    // already reached, and the loop stops at the first matching
                                    // superior entry.
                                    if (employeeSuperior.IdEmployeesSuperior == idEmployeeMakesRequest && levelOfApproval < employeeSuperior.Level)
                                    {
                                        levelOfApproval = employeeSuperior.Level;
                                        break;
                                    }
                                }
                            }

                            // The count test comes first, so `LastOrDefault` is never read on an
                            // empty list. Example: superiors at levels 1, 2 and 3 with a stored
                            // level 1 and a level-2 approver give level 2, which is below 3;
                            // reason levels "1,2" give a cap of 2, so 2 ≥ 2 and the request is
                            // approved.
                            if (employeesSuperior.Count == 0 || levelOfApproval >= employeesSuperior.LastOrDefault().Level
                                    || (levelOfApprovalReason > -1 && levelOfApproval >= levelOfApprovalReason))
                            {
                                aprroved = true;
                            }
                        }
                        else
                        {
                            // Without levels, approval either needs a minimum count of approvals
                            // or is granted straight away.
                            if (_logic.Parameters.ParametersDto.RequiredNumberOfApprovals)
                            {
                                var numberOfApprovals = _logic.Parameters.ParametersDto.NumberOfApprovals;

                                // An absence reason with a positive `NumberOfApprovalsRequired`
                                // overrides the global count; zero or less keeps the parameter.
                                if (type == "absences" && idReason != null)
                                {
                                    var reason = _logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.IdReasons == idReason);
                                    if (reason != null && reason.NumberOfApprovalsRequired > 0)
                                    {
                                        numberOfApprovals = reason.NumberOfApprovalsRequired;
                                    }
                                }

                                // The current approver is counted on top of the stored count.
                                // Example: required 2 and stored 1; with `isToApprove` the total
                                // is 2 ≥ 2 and the request is approved, without it the total is 1
                                // and it is not.
                                var numnOfApprovals = (isToApprove ? 1 : 0) + approvalDto.NumberOfApprovals;
                                if (numnOfApprovals >= numberOfApprovals)
                                {
                                    aprroved = true;
                                }
                            }
                            else
                            {
                                aprroved = true;
                            }
                        }
                    }
                    else
                    {
                        aprroved = true;
                    }
                }

            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, and the method then returns false.
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", e);
            }

            return aprroved;
        }

        /// <summary>
        /// Add, update an approval for a certain type (vacation, absence etc...)
        /// </summary>
        /// <param name="type">type of request</param>
        /// <param name="idGeneral">id of general where it's identified the request (eg. id of vacation)</param>
        /// <param name="idEmployeeMakesRequest">id of employee that make the request</param>
        /// <param name="idEmployeeForWichIsRequest">id of employee for wich is the request for</param>
        /// <param name="approved">It's to aprove or not</param>
        /// <param name="isToApprove">It's to aprove or not</param>
        /// <param name="idReason">if it's absence, the reason of absence</param>
        public int AddOrUpdateApprovals(string type, Guid idGeneral, Guid idEmployeeMakesRequest, Guid idEmployeeForWichIsRequest, bool approved, bool isToApprove, Guid? idReason = null)
        {
            try
            {
                // One approval row exists per request id; if none is found, a new row is built and
                // inserted.
                var approvalDto = _logic.Database.GetApprovalDto(idGeneral);
                if (approvalDto != null)
                {
                    // Approvers are kept as a ';'-joined string, and a substring match on the
                    // caller's id returns -2 without saving anything.
                    if (approvalDto.IdEmployeesWhoApproved.Contains(idEmployeeMakesRequest.ToString()))
                    {
                        return -2;
                    }

                    // An existing row changes only when the caller is approving; otherwise nothing
                    // is written and the method returns 1.
                    if (isToApprove)
                    {
                        UpdateApproval(approvalDto, idEmployeeMakesRequest, type, idEmployeeForWichIsRequest, approved, idReason);

                        _logic.Database.UpdateApprovalDto(approvalDto);
                    }
                }
                else
                {
                    // New row: the caller is stored as the first approver only when approving, and
                    // `Approved` keeps the flag passed in.
                    approvalDto = new ApprovalDto();
                    approvalDto.IdGeneral = idGeneral;
                    approvalDto.TypeOfApproval = type;
                    approvalDto.Approved = approved;

                    if (isToApprove)
                    {
                        // This string is already non-empty when `UpdateApproval` runs, so that
                        // call adds ';' and the same id a second time.
                        approvalDto.IdEmployeesWhoApproved = idEmployeeMakesRequest.ToString();
                        UpdateApproval(approvalDto, idEmployeeMakesRequest, type, idEmployeeForWichIsRequest, approved, idReason);
                    }
                    else
                    {
                        if (_logic.Parameters.ParametersDto.ApprovalByLevels &&
                            type == "absences" && _logic.Parameters.ParametersDto.ApprovalByLevelsAbsences)
                        {
                            //For absences, if not approved it's necessary to adjust the level on insert
                            AdjustLevelOfApproval(approvalDto, type, approved, idEmployeeMakesRequest, idEmployeeForWichIsRequest, idReason);
                        }
                    }


                    // The row is inserted whether or not the caller approved, so a later call
                    // finds it and takes the update path.
                    _logic.Database.AddApprovalDto(approvalDto);
                }

            }
            catch (Exception e)
            {
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", e);
            }

            // Returns 1 for every path except the duplicate approver case, including after a
            // logged exception.
            return 1;
        }

        /// <summary>
        /// Update an approval
        /// </summary>
        /// <param name="approvalDto">Approval dto to update</param>
        /// <param name="idEmployeeMakesRequest">id of employee that make the request</param>
        /// <param name="type">type of request</param>
        /// <param name="idEmployeeForWichIsRequest">id of employee for wich is the request for</param>
        /// <param name="approved">It's to aprove or not</param>
        /// <param name="idReason">if it's absence, the reason of absence</param>
        private void UpdateApproval(ApprovalDto approvalDto, Guid idEmployeeMakesRequest, string type, Guid idEmployeeForWichIsRequest, bool approved, Guid? idReason = null)
        {
            // Adds a ';' separator only when earlier ids exist, so a first approver is stored
            // without a leading separator.
            if (!string.IsNullOrEmpty(approvalDto.IdEmployeesWhoApproved))
            {
                approvalDto.IdEmployeesWhoApproved += ";";
            }

            approvalDto.IdEmployeesWhoApproved += idEmployeeMakesRequest.ToString();
            
            // Exactly one progress measure moves per approval: the level when level-based approval
            // is required for the type, otherwise the approval count, and neither when no count is
            // required.
            if (IsApprovalByLevelsRequired(type, false))
            {
                AdjustLevelOfApproval(approvalDto, type, approved, idEmployeeMakesRequest, idEmployeeForWichIsRequest, idReason);
            }
            else if (_logic.Parameters.ParametersDto.RequiredNumberOfApprovals)
            {
                approvalDto.NumberOfApprovals++;
            }
        }

        /// <summary>
        /// Raises the stored approval level to the caller's level among the request employee's
        /// superiors. For a rejected absence whose reason has custom levels, it then skips ahead to
        /// the level just below the next listed one.
        /// </summary>
        private void AdjustLevelOfApproval(ApprovalDto approvalDto, string type, bool approved, Guid idEmployeeMakesRequest, Guid idEmployeeForWichIsRequest, Guid? idReason)
        {
            var employeesSuperior = _logic.Database.GetEmployeeSuperiorListDtoByEmployee(idEmployeeForWichIsRequest);

            // Only an increase is kept, and the first matching superior entry ends the search, as
            // in `CheckApprovedOrNot`.
            foreach (var employeeSuperior in employeesSuperior)
            {
                if (employeeSuperior.IdEmployeesSuperior == idEmployeeMakesRequest && approvalDto.LevelOfApproval < employeeSuperior.Level)
                {
                    approvalDto.LevelOfApproval = employeeSuperior.Level;
                    break;
                }
            }

            if (type == "absences" && idReason != null)
            {
                var reason = _logic.AuxiliarTables.Reasons.FirstOrDefault(x => x.IdReasons == idReason);
                if (reason != null && !reason.AllSuperiorLevels)
                {
                    if (!approved)
                    {
                        // Steps the level up until the next level appears in the trimmed custom
                        // list, capped at 20. Example: levels "1, 3" with the stored level at 1 go
                        // to 2 and then stop, because 3 is listed.
                        while (!reason.CustomApprovalLevels.Split(',').Select(level => level.Trim()).Contains((approvalDto.LevelOfApproval + 1).ToString())
                           && approvalDto.LevelOfApproval < 20)
                        {
                            approvalDto.LevelOfApproval++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if a tracking request (hour package) is approved, rejected
        /// </summary>
        /// <param name="idGeneral">id of asccocc</param>
        /// <param name="type">type of request (that type of hour package)</param>
        /// <param name="idEmployee">id of employee for wich is the request for</param>
        /// <param name="approved">It's to aprove or not</param>
        /// <param name="delete">It's to delete or not</param>
        /// <param name="idEmployeeApproveReject">Id of employee that is approving or rejecting</param>
        public void CheckTrackingRequests(Guid idGeneral, string type, Guid idEmployee, bool approved, bool delete, Guid idEmployeeApproveReject)
        {
            try
            {
                // Tracking requests are found by the general id; a missing one is created from the
                // arguments instead of updated.
                var trackingRequestDto = _logic.Database.GetTrackingRequestDtoByIdGeneral(idGeneral);
                if (trackingRequestDto != null)
                {
                    // With neither flag set, an existing request is left unchanged and not saved.
                    if (approved || delete)
                    {
                        // With levels, every distinct approver or deleter is appended to a
                        // ';'-joined list. Without levels, only the first one is recorded and
                        // later calls leave the row as it is.
                        if (IsApprovalByLevelsRequired(type, true))
                        {
                            if (approved)
                            {
                                // A substring check on the id string prevents recording the same
                                // employee twice; a repeat call changes no fields.
                                if (!trackingRequestDto.IdEmployeesApprovedRejected.Contains(idEmployeeApproveReject.ToString()))
                                {
                                    trackingRequestDto.IdEmployeesApprovedRejected +=
                                        (!string.IsNullOrEmpty(trackingRequestDto.IdEmployeesApprovedRejected) ? ";" : "") + idEmployeeApproveReject.ToString();
                                    // The flag is stored as text, so `approved.ToString()` writes
                                    // "True" with a capital T.
                                    trackingRequestDto.ApprovedRejected = approved.ToString();
                                    trackingRequestDto.DateApprovedRejected = DateTime.Now;
                                }
                            }

                            if (delete)
                            {
                                if (!trackingRequestDto.IdEmployeesDeleted.Contains(idEmployeeApproveReject.ToString()))
                                {
                                    trackingRequestDto.IdEmployeesDeleted +=
                                        (!string.IsNullOrEmpty(trackingRequestDto.IdEmployeesDeleted) ? ";" : "") + idEmployeeApproveReject.ToString();
                                    trackingRequestDto.Deleted = delete.ToString();
                                    trackingRequestDto.DateDeleted = DateTime.Now;
                                }
                            }
                        }
                        else
                        {
                            if (approved)
                            {
                                // Once any approver is recorded, later approvals leave the row
                                // untouched.
                                if (string.IsNullOrEmpty(trackingRequestDto.IdEmployeesApprovedRejected))
                                {
                                    trackingRequestDto.IdEmployeesApprovedRejected = idEmployeeApproveReject.ToString();
                                    trackingRequestDto.ApprovedRejected = approved.ToString();
                                    trackingRequestDto.DateApprovedRejected = DateTime.Now;
                                }
                            }

                            if (delete)
                            {
                                if (string.IsNullOrEmpty(trackingRequestDto.IdEmployeesDeleted))
                                {
                                    trackingRequestDto.IdEmployeesDeleted = idEmployeeApproveReject.ToString();
                                    trackingRequestDto.Deleted = delete.ToString();
                                    trackingRequestDto.DateDeleted = DateTime.Now;
                                }
                            }
                        }

                        // The row is saved once after both flags are handled, even when every
                        // branch above was skipped.
                        _logic.Database.UpdateTrackingRequestDto(trackingRequestDto);
                    }
                }
                else 
                {
                    // The caller of this method is recorded as the employee who made the request,
                    // and `idEmployee` as the employee it is for.
                    trackingRequestDto = new TrackingRequestDto
                    {
                        TypeOfTracking = type,
                        IdGeneral = idGeneral,
                        IdEmployeesRequest = idEmployee,
                        DateRequest = DateTime.Now,
                        IdEmployeesWhoMadeTheRequest = idEmployeeApproveReject
                    };

                    // An approval on creation is written as lowercase "true", unlike the
                    // `ToString` form used for existing rows.
                    if (approved)
                    {
                        trackingRequestDto.ApprovedRejected = "true";
                        trackingRequestDto.IdEmployeesApprovedRejected = idEmployeeApproveReject.ToString();
                        trackingRequestDto.DateApprovedRejected = DateTime.Now;
                    }

                    // Delete comes after approve, so with both flags set the new request ends up
                    // with `ApprovedRejected` set to "false" and marked deleted.
                    if (delete)
                    {
                        trackingRequestDto.ApprovedRejected = "false"; 
                        trackingRequestDto.IdEmployeesApprovedRejected = idEmployeeApproveReject.ToString();
                        trackingRequestDto.DateApprovedRejected = DateTime.Now;
                        trackingRequestDto.Deleted = "true";
                        trackingRequestDto.IdEmployeesDeleted = idEmployeeApproveReject.ToString();
                        trackingRequestDto.DateDeleted = DateTime.Now;
                    }

                    _logic.Database.AddTrackingRequestDto(trackingRequestDto);
                }
            }
            catch (Exception e)
            {
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", e);
            }
        }

        /// <summary>
        /// Calculate vacations resume by employee and year
        /// </summary>
        /// <param name="idEmployee">id of employee</param>
        /// <param name="year">year to calcule vacations resume</param>
        public VacationResumeDto CalcVacationsResume(Guid idEmployee, int year)
        {
            try
            {
                // At most one summary row exists per employee and year; whether it is new or
                // stored decides between insert and update at the end.
                var vacationResume = _logic.Database.GetVacationResumeDtoByEmployeeAndYear(idEmployee, year);

                // For a past year with no row, an empty row is inserted and returned without any
                // calculation, so later reads find a row.
                if (year < DateTime.Now.Year && vacationResume == null)
                {
                    //if vacationResume is null is because of old vacations in the old program or manually added
                    //insert in db to have values calculated
                    vacationResume = new VacationResumeDto
                    {
                        IdEmployee = idEmployee,
                        Year = year,
                        IsNew = true
                    };
                    _logic.Database.AddVacationResumeDto(vacationResume);

                    return vacationResume;
                }

                // Current or future year without a row: a new object is built and calculated
                // below, then inserted because `IsNew` is true.
                if (vacationResume == null)
                {
                    vacationResume = new VacationResumeDto
                    {
                        IdEmployee = idEmployee,
                        Year = year,
                        IsNew = true
                    };
                }

                // Manually classified summaries are returned as stored and never recalculated or
                // saved.
                if (vacationResume.ManualyClassified)
                {
                    return vacationResume;
                }

                //old vacation days check
                vacationResume.Older = 0;
                // Carry-over from last year is that year's total minus days used, plus last year's
                // own carry-over when it was approved. Example: total 22, used 20, approved older
                // 3 gives 5.
                var vacationResumeLastYear = _logic.Database.GetVacationResumeDtoByEmployeeAndYear(idEmployee, year - 1);
                if (vacationResumeLastYear != null)
                {
                    var vacationsDaysOlder = vacationResumeLastYear.OlderApproved ? vacationResumeLastYear.Older : 0f;
                    vacationResume.Older = vacationResumeLastYear.Total + vacationsDaysOlder - vacationResumeLastYear.Used;
                }

                //total vacations days
                vacationResume.Total = vacationResume.ManualyClassified ? vacationResume.Total
                    : _logic.Parameters.ParametersDto.VacationsDays;

                //vacation days according to vacation configurations
                var vacationConfigurationsDto = _logic.Database.GetAllVacationConfigurationDto();
                // Configuration rows can replace the default day count from parameters according
                // to the employee's years of work.
                if(vacationConfigurationsDto != null && vacationConfigurationsDto.Count > 0)
                {
                    var employee = _logic.Database.GetEmployeeDto(idEmployee);
                    if(employee != null)
                    {
                        // A public-function join date earlier than 1940 counts as unset, so the
                        // regular join date is used.
                        var workDate = employee.PublicFunctionJoinDateDecrypt.Year < 1940
                                       ? employee.JoinDateDecrypt : employee.PublicFunctionJoinDateDecrypt;
                        var workYears = Utils.CalculateYearsToDate(workDate, DateTime.Now);

                        foreach(var vacConf in vacationConfigurationsDto)
                        {
                            // The first configuration whose range holds the work years applies;
                            // `FirstYear` is included and `LastYear` is not, and `break` ignores
                            // any later match.
                            if(workYears >= vacConf.FirstYear && workYears < vacConf.LastYear)
                            {
                                //if it's the first year to receive vacations
                                if(vacConf.TwoDayForEachMonthOfWork && workDate.Year == year)
                                {
                                    // In the year the employee started, each remaining month gives
                                    // two days, capped at 20. Example: start in month 3 gives (12
                                    // − 3) × 2 = 18; start in month 1 gives 22, capped to 20.
                                    var vacationDays = ((12 - workDate.Month) * 2);
                                    if(vacationDays > 20)
                                        vacationDays = 20;

                                    vacationResume.Total = vacationDays;
                                }
                                else if(vacConf.OneDayForEachMonthOfWork && workDate.Year == year)
                                {
                                    // One day per remaining month in the starting year, with no
                                    // cap. Example: start in month 4 gives 8.
                                    vacationResume.Total = 12 - workDate.Month;
                                }

                                // Extra days are added in every matching case, whether the base is
                                // the default, the two-day or the one-day total.
                                vacationResume.Total += vacConf.NumberDaysToAdd;
                                    
                                break;
                            }
                        }
                    }
                }

                //vacations used
                var countVacations = 0f;
                // The range covers the whole calendar year, up to 23:59:59 on the last day.
                var absencesWithReason = _logic.Database.GetAbsencesWithReasonListDto(new List<Guid>() { idEmployee },
                                        new DateTime(year, 1, 1), new DateTime(year, 12, 31, 23, 59, 59));
                
                if(absencesWithReason != null)
                {
                    // Only reasons flagged `DiscountFromVacationsNextYear` reduce this year's
                    // total; `RefreshVacationsResume` counts a different flag as days used.
                    var listAbsenceVacations = absencesWithReason.Where(x => x.Reason.DiscountFromVacationsNextYear == 1).ToList();
                    if(listAbsenceVacations != null && listAbsenceVacations.Count > 0)
                    {
                        foreach (var absenceVacation in listAbsenceVacations)
                        {
                            var timeAbsence = new TimeSpan(absenceVacation.Absence.Hours, absenceVacation.Absence.Minutes, 0);
                            // More than 300 minutes counts as a full day and anything else as half
                            // a day. Example: 6h00 (360 minutes) gives 1, while 5h00 (300 minutes)
                            // gives 0.5.
                            if (timeAbsence.TotalMinutes > 300)
                            {
                                countVacations++;
                            }
                            else
                            {
                                countVacations = countVacations + 0.5f;
                            }
                        }
                    }
                }
                // The deduction lowers `Total` and leaves `Used` alone, so it can push the total
                // below the computed allowance.
                vacationResume.Total -= countVacations;

                // `IsNew` is set only on objects built in this method, so a stored row is updated
                // here and not inserted twice.
                if (vacationResume.IsNew)
                {
                    _logic.Database.AddVacationResumeDto(vacationResume);
                }
                else
                {
                    _logic.Database.UpdateVacationResumeDto(vacationResume);
                }

                return vacationResume;
            }
            catch (Exception e)
            {
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", e);
                // On any error the caller receives null; `RefreshVacationsResume` checks for that
                // before updating.
                return null;
            }
        }

        /// <summary>
        /// Refresh vacations resume after insert, update or delete a vacation
        /// </summary>
        /// <param name="idEmployee">id of employee</param>
        /// <param name="year">year of resume vacations</param>
        /// <param name="notes">notes to add</param>
        public void RefreshVacationsResume(Guid idEmployee, int year, string notes)
        {
            try
            {
                // Days used are the sum of `NumberDays` over the year's vacations, plus absence
                // days whose reason is flagged `DiscountFromVacations`.
                var usedDays = 0f;
                var vacations = _logic.Database.GetVacationListDto(new List<Guid>() { idEmployee },
                                                        new DateTime(year, 1, 1), new DateTime(year, 12, 31, 23, 59, 59));
                if (vacations != null)
                {
                    foreach (var item in vacations)
                    {
                        usedDays += item.NumberDays;
                    }
                }

                //vacations used
                var absencesWithReason = _logic.Database.GetAbsencesWithReasonListDto(new List<Guid>() { idEmployee },
                                    new DateTime(year, 1, 1), new DateTime(year, 12, 31, 23, 59, 59));

                if(absencesWithReason != null)
                {
                    var listAbsenceVacations = absencesWithReason.Where(x => x.Reason.DiscountFromVacations == 1).ToList();
                    if(listAbsenceVacations != null && listAbsenceVacations.Count > 0)
                    {
                        foreach (var absenceVacation in listAbsenceVacations)
                        {
                            var timeAbsence = new TimeSpan(absenceVacation.Absence.Hours, absenceVacation.Absence.Minutes, 0);
                            // Same rule as in `CalcVacationsResume`: more than 300 minutes is a
                            // full day, otherwise half a day.
                            if (timeAbsence.TotalMinutes > 300)
                            {
                                usedDays++;
                            }
                            else
                            {
                                usedDays = usedDays + 0.5f;
                            }
                        }
                    }
                }

                // Without a stored row, `CalcVacationsResume` builds one and, unless it failed,
                // inserts it, so the update below then applies to a stored row.
                var vacationResumeDto = _logic.Database.GetVacationResumeDtoByEmployeeAndYear(idEmployee, year);
                if(vacationResumeDto == null)
                {
                    // This call runs the full calculation, but the `Used` value set below
                    // overwrites only the used days.
                    vacationResumeDto = CalcVacationsResume(idEmployee, year);
                }

                if (vacationResumeDto != null)
                {
                    vacationResumeDto.Used = usedDays;
                    // The value "-1" means keep the current notes; any other value, including an
                    // empty string, replaces them.
                    if (notes != "-1")
                    {
                        vacationResumeDto.Notes = notes;
                    }

                    _logic.Database.UpdateVacationResumeDto(vacationResumeDto);
                }
            }
            catch (Exception e)
            {
                // The message is built from the error text and passed together with the exception.
                Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + "Error refresh vacations resume" + e.Message, e);
            }
        }

        /// <summary>
        /// Get the total of hour package of the month of a date
        /// </summary>
        /// <param name="idEmployee">id of employee</param>
        /// <param name="date">date of the month</param>
        public int GetTotalPackageHours(Guid idEmployee, DateTime date)
        {
            // Employee-specific parameters provide the monthly and quarterly limits that the
            // shared calculation needs.
            var employee = _logic.Database.GetEmployeeDto(idEmployee);
            var employeeParameters = GetEmployeeParametersDto(employee);
            var startOfMonth = new DateTime(date.Year, date.Month, 1);
            // The range runs from the first of the month at 00:00:00 to the last second of its
            // final day, whatever day `date` falls on.
            var endOfMonth = startOfMonth.AddMonths(1).AddSeconds(-1);
            var hourPackageResumes = _logic.Database.GetHourPackageResumeListDto(new List<Guid>() { employee.IdEmployees }, startOfMonth, endOfMonth);

            // Only the month's hour-package resumes are passed in; the total is computed by
            // `GetTotalHourPackage` using the employee's monthly maximum, carry-over and negative
            // limits.
            return GetTotalHourPackage(employee, date, hourPackageResumes, employeeParameters.HourPackageMaxMonthMinutes,
                employeeParameters.HourPackageMaxMonthPass, employeeParameters.HourPackageMaxQuarterPass,
                employeeParameters.HourPackageMaxMonthMinutesNegative);
        }

        /// <summary>
        /// Resume hour package of an employee on a date
        /// </summary>
        /// <param name="idEmployee">id of employee</param>
        /// <param name="date">date to resume</param>
        public bool ResumePackageHours(Guid idEmployee, DateTime date)
        {
            var employee = _logic.Database.GetEmployeeDto(idEmployee);
            var employeeParameters = GetEmployeeParametersDto(employee);
            var idEmployees = new List<Guid>() { idEmployee };
            // The schedule for the date gives the day's start and end, which set the window for
            // absences; the work resume covers the calendar day.
            var schedule = GetScheduleFromDate(idEmployee, date);
            var workResume = _logic.Database.GetWorkResumeListDto(idEmployees, date.Date, date.Date.AddDays(1).AddSeconds(-1)).FirstOrDefault();
            var absencesWithReason = _logic.Database.GetAbsencesWithReasonListDto(idEmployees, schedule.StartOfDay, schedule.EndOfDay);

            // Loads everything the overload needs for this one employee and date, then returns
            // that overload's result.
            return ResumePackageHours(date, employee, schedule, workResume, employeeParameters, absencesWithReason);
        }

    }
}
