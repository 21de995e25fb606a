/*
 * Rebuilds stored time-tracking results for a set of employees over a date range. The public
 * RecalcData first resolves employee ids from whichever input was given. It then clears the
 * faults, extra hours and exceptions already stored for the range and walks each employee day by
 * day, resuming work hours and recalculating contingents. Month-absence helpers compare the
 * previous month's expected minutes with its worked minutes and record any shortfall as an
 * absence. A vacation helper removes a vacation day on which the employee had movements, and
 * errors are logged, tagged with the client id in cloud mode, rather than rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;
using System.Data;
using time.track.utils;
using System.Net.Sockets;

namespace time.track.logic {
    public partial class Core {
        /// <summary>
        /// One employee's recalculation, as the approval popups call it.
        /// </summary>
        public void RecalcData(string idEmployee, DateTime startDate, DateTime endDate) {
            // A null table leaves the id string as the only employee source.
            RecalcData(null, idEmployee, startDate, endDate);
        }

        /// <summary>
        /// Sources are tried in a fixed order: the Guid list wins, then the table's idEmployees
        /// column, then the id string, then the ArrayList of string ids. Parse and database errors
        /// are caught and logged, so callers never receive an exception.
        /// </summary>
        public void RecalcData(DataTable dtEmployees, string idEmployees, DateTime startDate, DateTime endDate, bool recalcMovements = true, ArrayList selectedIdEmployees = null, List<Guid> idEmployeesList = null) {
            try {
                // Nothing is done when every source is missing. An empty but non-null Guid list
                // passes this check and is stopped by the count check further down.
                if (dtEmployees == null && string.IsNullOrEmpty(idEmployees) && (selectedIdEmployees == null || selectedIdEmployees.Count == 0) && idEmployeesList == null) {
                    return;
                }

                if (idEmployeesList == null) {
                    idEmployeesList = new List<Guid>();
                    if (dtEmployees != null) {
                        idEmployeesList = dtEmployees.AsEnumerable().Select(x => Guid.Parse(x["idEmployees"].ToString())).ToList();
                    } else if (!string.IsNullOrEmpty(idEmployees)) {
                        idEmployeesList.Add(Guid.Parse(idEmployees));
                    } else if (selectedIdEmployees.Count > 0) {
                        // Reaching this branch means the first check guaranteed a non-null,
                        // non-empty selection, so Count cannot fail here.
                        idEmployeesList = selectedIdEmployees.Cast<string>().Select(Guid.Parse).ToList();
                    }
                }

                if (idEmployeesList == null || idEmployeesList.Count == 0) {
                    return;
                }

                // Only the start is truncated to midnight here. The system-fault delete widens the
                // end with GetEndDay, while the other deletes receive the end exactly as passed.
                startDate = startDate.Date;

                // Refreshes the shared work-city table before any per-day data is built.
                _logic.AuxiliarTables.EmployeeWorkCities = _logic.Database.GetAllEmployeeWorkCityDto();

                // Old generated records are deleted before rebuilding, so the recalculation starts
                // from a cleared range instead of adding to results left by an earlier run.
                _logic.Database.DeleteAllEmployeesSystemFaultsDto(idEmployeesList, startDate, SharedUtils.GetEndDay(endDate));

                _logic.Database.DeleteExtraHoursFromEmployeeOnPeriodDto(idEmployeesList, startDate, endDate);
                _logic.Database.DeleteExceptionsDto(idEmployeesList, startDate, endDate);

                List<EmployeesWorkResumeInformation> employeesWorkResumeInformation = BuildEmployeesDataToWorkResume(idEmployeesList, startDate, endDate, recalcMovements);

                foreach (EmployeesWorkResumeInformation employeeWorkResumeInformation in employeesWorkResumeInformation) {
                    RecalcEmployeeData(employeeWorkResumeInformation, startDate, endDate);
                }
            } catch (Exception ex) {
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", ex);
            }
        }

        private void RecalcEmployeeData(EmployeesWorkResumeInformation employeesWorkResumeInformation, DateTime startDate, DateTime endDate) {
            try {
                startDate = startDate.Date;
                // For example, an end of 14:00 on some day becomes 23:59:59 on that same day.
                endDate = endDate.Date.AddDays(1).AddSeconds(-1); // end of the day

                // The bound is one minute past the end day's midnight, so every day up to and
                // including the end day is processed. Days after today stop the loop.
                while (startDate <= endDate.Date.AddMinutes(1)) {
                    if (startDate > DateTime.Now.Date) {
                        break;
                    }

                    ResumeWorkHours(employeesWorkResumeInformation, startDate);

                    // This inner try keeps a contingent failure on one day from skipping the
                    // remaining days.
                    try {
                        if (employeesWorkResumeInformation.EmployeeContingentList != null && employeesWorkResumeInformation.EmployeeContingentList.Count > 0) {
                            CalcEmployeeContingent(employeesWorkResumeInformation.Employee, employeesWorkResumeInformation.EmployeeContingentList, startDate);

                            foreach (EmployeeContingentDto employeeContingent in employeesWorkResumeInformation.EmployeeContingentList) {
                                List<ReasonContingentDto> reasonContingents = _logic.Database.GetReasonContingentListDtoByContingent(employeeContingent.IdContingent);

                                if (reasonContingents != null && reasonContingents.Count > 0) {
                                    foreach (ReasonContingentDto reasonContingent in reasonContingents) {
                                        // Contingent values are recalculated once for each reason
                                        // linked to each of the employee's contingents.
                                        RecalcEmployeeContingentValues(employeesWorkResumeInformation.Employee.IdEmployees, startDate, reasonContingent.IdReasons);
                                    }
                                }
                            }
                        }
                    } catch(Exception ex) {
                        Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", ex);
                    }

                    startDate = startDate.AddDays(1);
                }
            } catch (Exception ex) {
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", ex);
            }
        }

        private void AddMonthAbsence(Guid idEmployees, DateTime date) {
            try {
                // Runs only on the first day of a month with the option enabled. It evaluates the
                // whole previous month, from its first day to its last second.
                if (_logic.Parameters.ParametersDto.AddMonthlyAbsence && date.Day == 1) {
                    DateTime dateMonthBefore = new DateTime(date.AddMonths(-1).Year, date.AddMonths(-1).Month, 1);
                    DateTime dateEndMonth = dateMonthBefore.AddMonths(1).AddSeconds(-1);

                    List<WorkResumeDto> workResumeList = _logic.Database.GetWorkResumeListDto(new List<Guid>() { idEmployees }, dateMonthBefore, dateEndMonth);
                    int expectedHours = 0;
                    int workHours = 0;

                    CalculateWorkAndExpectedHours(workResumeList, ref expectedHours, ref workHours);
                    AdjustWorkHoursForAbsences(idEmployees, dateMonthBefore, dateEndMonth, ref workHours);

                    // Values are in minutes. For example, 9600 expected and 9480 worked gives
                    // -120, so a two-hour absence is recorded ending at the month's last second.
                    int missingHours = workHours - expectedHours;
                    if (missingHours < 0) {
                        TimeSpan timeSpan = TimeSpan.FromMinutes(missingHours * -1);
                        // Only shortfalls under a full day are recorded; larger gaps add nothing.
                        if (timeSpan.Days < 1) {
                            AddAbsence(idEmployees, Oids.idReasonsMonthAbsence, dateEndMonth.Date, dateEndMonth.AddMinutes(missingHours), dateEndMonth, timeSpan, "", _logic.Parameters.ParametersDto.AutomaticApproveSystemFaults, true, "", !_logic.Parameters.ParametersDto.NeedApprovedBySuperior, "");
                        }
                    }
                }
            } catch (Exception ex) {
                Shared.Log.Error(_logic.UseCloud ? _logic.ClientId + " " : "", ex);
            }
        }

        /// <summary>
        /// Adds onto the incoming ref totals rather than resetting them. Extra hours count as work
        /// unless FullEffectiveHours is set.
        /// </summary>
        private void CalculateWorkAndExpectedHours(List<WorkResumeDto> workResumeList, ref int expectedHours, ref int workHours) {
            if (workResumeList != null) {
                foreach (WorkResumeDto item in workResumeList) {
                    expectedHours += (int)item.MinWorkHoursTimeSpan.TotalMinutes;
                    workHours += (int)item.EfectiveWorkHoursTimeSpan.TotalMinutes;
                    if (!_logic.Parameters.ParametersDto.FullEffectiveHours) {
                        workHours += (int)item.ExtraHoursTimeSpan.TotalMinutes;
                    }
                }
            }
        }

        private void AdjustWorkHoursForAbsences(Guid idEmployees, DateTime dateMonthBefore, DateTime dateEndMonth, ref int workHours) {
            List<AbsenceWithReasonDto> absenceWithReasons = _logic.Database.GetAbsencesWithReasonListDto(new List<Guid>() { idEmployees }, dateMonthBefore, dateEndMonth);
            if (absenceWithReasons != null) {
                foreach (AbsenceWithReasonDto absenceReason in absenceWithReasons) {
                    if (absenceReason.Reason.CountToEffectiveHours) {
                        // Absence duration is converted to minutes, for example 2 h 15 min gives
                        // 135.
                        workHours += (absenceReason.Absence.Hours * 60) + absenceReason.Absence.Minutes;
                    }
                }
            }
        }

        /// <summary>
        /// All five conditions must hold. The day's vacation record is deleted, and the caller's
        /// workResume is modified in place.
        /// </summary>
        private void DiscountVacationsDayIfWork(Guid idEmployees, WorkResumeDto workResume, bool haveMovs, DateTime date, VacationDto vacationOfDay) {
            if (workResume.IsOnVacancies && _logic.Parameters.ParametersDto.DiscountVacationsIfWork && haveMovs && vacationOfDay != null && vacationOfDay.NumberDays >= 1) {
                _logic.Database.DeleteVacationDto(vacationOfDay.IdVacations);
                VacationResumeDto vacationResume = _logic.Database.GetVacationResumeDtoByEmployeeAndYear(idEmployees, date.Year);
                if (vacationResume != null) {
                    // The deleted days are returned to the year's balance by lowering Used by
                    // NumberDays.
                    vacationResume.Used = vacationResume.Used - vacationOfDay.NumberDays;
                    _logic.Database.UpdateVacationResumeDto(vacationResume);
                }
                workResume.IsOnVacancies = false;
            }
        }
    }
}
