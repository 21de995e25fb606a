/*
 * Builds, for each employee, a day-by-day map of resolved work schedules over a date range, and
 * checks whether a date is a holiday for one employee. GetSchedulesDictionary starts from profile
 * schedule ids keyed by date. It overlays scales, then schedule changes, then change requests, and
 * turns each id into a cloned ScheduleDto whose day window and hour dates are anchored to that
 * date and to the previous day's window. BuildEmployeesDataToWorkResume loads the data for many
 * employees once, over a range widened by one day on each side, then calls GetSchedulesDictionary
 * for each employee. Errors in the holiday check and the batch build are logged, and default or
 * partial results are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;
using System.Data.SqlClient;
using System.Data;

namespace time.track.logic
{
	public partial class Core
	{
		/// <summary>
		/// Starts from the global IgnoreHolidays parameter and Oids.idCity; if the employee is in
		/// the cached Employees table, its own IgnoreHolidays replaces the global value and its
		/// work city, when present, replaces the city. The first holiday on the same calendar date
		/// that matches either city returns (true, its HalfDay); any exception is logged and falls
		/// through to (false, false).
		/// </summary>
		public (bool isHoliday, bool halfDay) VerifyHolidaysWithHalfDay(DateTime date, Guid idEmployees)
		{
			try
			{
				bool? employeeIgnoreHolidays = _logic.Parameters.ParametersDto.IgnoreHolidays;
				Guid employeeCityId = Oids.idCity;

				EmployeeDto searchEmployee = _logic.AuxiliarTables.Employees.FirstOrDefault(e => e.IdEmployees == idEmployees);
				if (searchEmployee != null)
				{
					employeeIgnoreHolidays = searchEmployee.IgnoreHolidays;
					var foundCity = _logic.AuxiliarTables.EmployeeWorkCities.FirstOrDefault(z => z.IdEmployees == idEmployees);
					if (foundCity != null)
					{
						employeeCityId = foundCity.IdCity;
					}
				}

				if (!employeeIgnoreHolidays.Value)
				{
					// Both sides are cut to .Date, so the time of day in the argument and in the
					// holiday record is ignored.
					var allHolidays = _logic.AuxiliarTables.Holidays.Where(holiday => holiday.Date.Date == date.Date).ToList();
					foreach (HolidayDto h in allHolidays)
					{
						// Holidays tagged with Oids.idCity apply to every employee whatever their
						// city, in addition to those of the employee's own city.
						if (h.HolidayCity == Oids.idCity || h.HolidayCity == employeeCityId)
						{
							return (true, h.HalfDay); // Feriado encontrado, retorna halfDay
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The client id prefixes the log entry only in cloud mode.
				Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : ""), ex);
			}

			return (false, false); // Não é feriado
		}

		public bool IgnoredRecalc { get; set; }

		/// <summary>
		/// Keeps the Logic instance through which every method here reaches the database,
		/// parameters and cached auxiliary tables.
		/// </summary>
		public Core(Logic logic)
		{
			_logic = logic;
		}

		/// <summary>
		/// When employeesProfilesSchedules is null, profiles, changes, requests and scales are
		/// loaded for this employee alone; otherwise the caller must pass non-null scheduleChanges,
		/// scales and scheduleChangeRequests, because they are filtered without a null check.
		/// Movements, absences, vacations and parameters are never loaded here and matter only for
		/// end-of-day extension and recalculation.
		/// </summary>
		public Dictionary<DateTime, ScheduleDto> GetSchedulesDictionary(Guid idEmployees, DateTime startDate, DateTime endDate, bool recalcMovements = false, List<EmployeeProfileSchedulesDto> employeesProfilesSchedules = null, 
			EmployeeParameterSettings employeeParameters = null, List<MovementDto> movements = null,
			List<ScheduleChangeDto> scheduleChanges = null, List<ScaleDto> scales = null, List<AbsenceWithReasonDto> employeeAbsences = null, List<VacationDto> employeeVacations = null, List<ScheduleChangeRequestDto> scheduleChangeRequests = null)
		{
			if (employeesProfilesSchedules == null)
			{
				var employees = new List<Guid>() { idEmployees };
				employeesProfilesSchedules = _logic.Database.GetEmployeeProfileSchedulesListDto(employees, startDate, endDate);
				scheduleChanges = _logic.Database.GetScheduleChangeListDto(employees, startDate, endDate);
				scheduleChangeRequests = _logic.Database.GetScheduleChangeRequestListDto(employees, startDate, endDate);
				scales = _logic.Database.GetScaleListDto(employees, startDate, endDate);
			}
			EmployeeProfileSchedulesDto employeeSchedulesDto = employeesProfilesSchedules.Where(x => x.IdEmployees == idEmployees).FirstOrDefault();

			if (employeeSchedulesDto == null)
			{
				employeeSchedulesDto = new EmployeeProfileSchedulesDto();
				employeeSchedulesDto.IdEmployees = idEmployees;
				// With no profile, every date from startDate to endDate inclusive maps to
				// Oids.idSchedules; for example start 1 Mar 00:00 and end 3 Mar 23:59:59 gives (2
				// whole days) + 1 = 3 keys: 1, 2 and 3 Mar.
				employeeSchedulesDto.Schedule = Enumerable.Range(0, (endDate - startDate).Days + 1).ToDictionary(day => startDate.AddDays(day), day => Oids.idSchedules);
			}

			var employeeScheduleChanges = scheduleChanges.Where(x => x.IdEmployee == idEmployees).ToList();
			// A request concerns this employee if they are either of its two targets.
			var employeeScheduleChangeRequests = scheduleChangeRequests.Where(x => x.IdEmployeesTarget1 == idEmployees || x.IdEmployeesTarget2 == idEmployees).ToList();
			var employeeScales = scales.Where(x => x.IdEmployees == idEmployees).ToList();

			//Procurar se existe uma escala nas datas do registro
			if (employeeScales != null && employeeSchedulesDto != null &&  employeeScales.Count > 0)
			{
				foreach (ScaleDto s in employeeScales)
				{
					// Only dates already present in the map are touched, so scales outside the
					// range are dropped.
					if (employeeSchedulesDto.Schedule.ContainsKey(s.Date.Date))
					{
						// A scale fills only an empty slot, so a profile schedule id takes
						// precedence over a scale.
						if (employeeSchedulesDto.Schedule[s.Date.Date] == Guid.Empty)
						{
							employeeSchedulesDto.Schedule[s.Date.Date] = s.IdSchedules;
						}
					}
				}
			}


			//Verificar se no período existe alguma troca de horário
			if (employeeSchedulesDto != null && employeeScheduleChanges != null &&  employeeScheduleChanges.Count > 0)
			{
				// Changes overwrite unconditionally, so they beat both profile and scale; for two
				// changes on one date, the later one in list order wins.
				foreach (ScheduleChangeDto s in employeeScheduleChanges)
				{
					if (employeeSchedulesDto.Schedule.ContainsKey(s.Date.Date))
					{
						employeeSchedulesDto.Schedule[s.Date.Date] = s.IdScheduleAfter;
					}
				}
			}

			//Verificar se no período existe alguma troca de horário a partir de uma folga
			if (employeeSchedulesDto != null && employeeScheduleChangeRequests != null && employeeScheduleChangeRequests.Count > 0)
			{
				// Requests are applied last and override everything before them.
				foreach (ScheduleChangeRequestDto s in employeeScheduleChangeRequests)
				{
					if (employeeSchedulesDto.Schedule.ContainsKey(s.Date.Date))
					{
						// Each party takes the other party's schedule: target 1 receives
						// IdSchedulesEmployee2, and target 2 receives IdSchedulesEmployee1.
						if (s.IdEmployeesTarget1 == idEmployees)
						{
							employeeSchedulesDto.Schedule[s.Date.Date] = s.IdSchedulesEmployee2;
						}
						else if (s.IdEmployeesTarget2 == idEmployees)
						{
							employeeSchedulesDto.Schedule[s.Date.Date] = s.IdSchedulesEmployee1;
						}
					}
				}
			}

			var scheduleDictionary = new Dictionary<DateTime, ScheduleDto>();
			ScheduleDto previous = null;
			ScheduleDto current = null;

			// The previous/next window logic below assumes these entries are listed in date order.
			var scheduleList  = employeeSchedulesDto.Schedule.ToList();

			for (int i = 0; i < scheduleList.Count; i++)
			{
				var currentDateTime = scheduleList[i].Key;
				var currentScheduleId = scheduleList[i].Value;
				// GetSchedule returns a deep clone, so the field assignments below never alter the
				// cached schedule table.
				current = GetSchedule(currentScheduleId);

				current.IdEmployees = idEmployees;
				current.Date = currentDateTime;
				// A day counts as having no schedule only when the resolved schedule id equals
				// this fixed id string; IsEmpty is always the opposite flag.
				current.EmployeeHasSchedule = current.IdSchedules.ToString() != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";
				current.IsEmpty = !current.EmployeeHasSchedule;

				current.TsExpectedWorkHours = current.MinWorkHours.TimeOfDay;
				current.TsIsentoBreakTime = current.IsentoBreakTime.TimeOfDay;
				// Converts a time of day into minutes; for example 01:30 gives 90.
				current.NotDiscountBreakIfWorkLessThanMinutes = (current.NotDiscountBreakIfWorkLessThan.Hour * 60) + current.NotDiscountBreakIfWorkLessThan.Minute;
				// Uses exact DateTime equality with the map key, not .Date as the overlay steps
				// do.
				current.ChangedSchedule = employeeScheduleChanges.Any(x => x.Date == currentDateTime) || employeeScheduleChangeRequests.Any(x => x.Date == currentDateTime);
				current.SchoolSchedule = false;

				// Ajuste de horários de entrada e saída
				current.StartOfDay = current.Date.Add(current.HourToChangeDay.TimeOfDay).AddDays(current.StartPreviousDay ? -1 : 0);
				// The window begins at date + HourToChangeDay, one day earlier when
				// StartPreviousDay is set, and lasts 23:59:59; for example 2 Mar with 05:00 runs
				// from 2 Mar 05:00 to 3 Mar 04:59:59.
				current.EndOfDay = current.StartOfDay.Add(new TimeSpan(23, 59, 59));

				// An overlap with the previous window is removed by starting one second after it
				// ends, except when the previous day had no schedule and this one has, in which
				// case this day keeps its own start.
				if (previous != null && current.StartOfDay < previous.EndOfDay)
				{
					if (previous.EmployeeHasSchedule || !current.EmployeeHasSchedule)
						current.StartOfDay = previous.EndOfDay.AddSeconds(1);
				}

				// After that shift, the end is clamped so the window never runs backwards.
				if (current.EndOfDay < current.StartOfDay)
					current.EndOfDay = current.StartOfDay;

				// Ajustar horários baseados no isento
				if (current.Isento)
				{
					// For an exempt schedule, every entry point collapses to the window start and
					// every exit point to the window end.
					current.EntryHourDate = current.StartOfDay;
					current.StartEntryHourDate = current.StartOfDay;
					current.StopEntryHourDate = current.StartOfDay;
					current.ExitHourDate = current.EndOfDay;
					current.StartExitHourDate = current.EndOfDay;
					current.StopExitHourDate = current.EndOfDay;
				}
				else
				{
					// CorrectDate places each clock time inside the window; tolerances are
					// subtracted before and added after as durations, so entry 08:00 with
					// StartEntryHour 00:30 opens at 07:30.
					current.EntryHourDate = SharedUtils.CorrectDate(current.EntryHour, current.StartOfDay, current.EndOfDay);
					current.StartEntryHourDate = current.EntryHourDate.Add(-current.StartEntryHour.TimeOfDay);
					current.StopEntryHourDate = current.EntryHourDate.Add(current.StopEntryHour.TimeOfDay);
					current.ExitHourDate = SharedUtils.CorrectDate(current.ExitHour, current.StartOfDay, current.EndOfDay);
					current.StartExitHourDate = current.ExitHourDate.Add(-current.StartExitHour.TimeOfDay);
					current.StopExitHourDate = current.ExitHourDate.Add(current.StopExitHour.TimeOfDay);
					current.FixedStart1Date = SharedUtils.CorrectDate(current.FixedStart1, current.StartOfDay, current.EndOfDay);
					current.FixedStop1Date = SharedUtils.CorrectDate(current.FixedStop1, current.StartOfDay, current.EndOfDay);
					current.FixedStart2Date = SharedUtils.CorrectDate(current.FixedStart2, current.StartOfDay, current.EndOfDay);
					current.FixedStop2Date = SharedUtils.CorrectDate(current.FixedStop2, current.StartOfDay, current.EndOfDay);
				}

				// Ajustar o período entre schedules
				if (!current.EmployeeHasSchedule && i < scheduleList.Count - 1)
				{
					// For an unscheduled day followed by a day whose id is not Oids.idSchedules,
					// the window stretches to one second before the next day's computed start.
					var nextScheduleDate = scheduleList[i + 1].Key;
					var nextScheduleId = scheduleList[i + 1].Value;
					var nextSchedule = GetSchedule(nextScheduleId);

					if (nextSchedule != null && nextScheduleId != Oids.idSchedules )
					{
						current.EndOfDay = nextScheduleDate.Add(nextSchedule.HourToChangeDay.TimeOfDay).AddDays(nextSchedule.StartPreviousDay ? -1 : 0).AddSeconds(-1);
						// When the previous day is also unscheduled and the stretched window
						// reaches 24 hours or more, its start is pulled forward so that it spans
						// exactly 23:59:59 up to that end.
						if (previous == null || !previous.EmployeeHasSchedule)
						{
							if ((current.EndOfDay - current.StartOfDay).TotalHours >= 24)
							{
								current.StartOfDay = current.EndOfDay.Add(-new TimeSpan(23, 59, 59));
							}
						}
					}
				}

				// Ajust out for days without schedule, max 12
				if (!current.EmployeeHasSchedule)
				{
					// Only when the next day has no schedule, or this is the last day, can the end
					// be extended to cover a late open entry.
					bool nextDayWithSchedule = false;

					//se tem próximo escala verifica se ela é não nula
					if (i < scheduleList.Count - 1)
					{
						var nextScheduleId = scheduleList[i + 1].Value;
						var nextSchedule = GetSchedule(nextScheduleId);
						nextDayWithSchedule = nextSchedule != null && nextSchedule.IdSchedules.ToString() != "0c4ee874-5dfc-4f9d-8b8f-be71e65fb8af";
					}

					//se não achou escala
					if (!nextDayWithSchedule && movements != null &&  movements.Count > 0)
					{
						var employeeMovements = movements.Where(x => x.IdEmployee == idEmployees && x.Date >= current.StartOfDay && x.Date <= current.EndOfDay).ToList();

						// An odd number of movements in the window means an entry is left open; it
						// qualifies only if the last one is at or after noon. The end then moves
						// to one minute past the first matching movement in list order that falls
						// after the window and within 12 hours. For example, last entry 22:00 and
						// a movement at 06:00 next day give an end of 06:01.
						if (employeeMovements.Count % 2 != 0 && employeeMovements.Count > 0)
						{
							var lastEntry = employeeMovements[employeeMovements.Count - 1].Date;
							if (lastEntry.TimeOfDay >= TimeSpan.FromHours(12))
							{
								var searchEnd = lastEntry.AddHours(12);
								var closingMovement = movements
									.Where(x => x.IdEmployee == idEmployees &&
											   x.Date > current.EndOfDay &&
											   x.Date <= searchEnd)
									.FirstOrDefault();

								if (closingMovement != null)
								{
									current.EndOfDay = closingMovement.Date.AddMinutes(1);
								}
							}
						}
					}
				}

				// Breaks are computed from the final window, and the dictionary stores a clone, so
				// later changes to current do not alter the stored entry; current itself becomes
				// previous for the next date.
				current.BreaksList = GetScheduleBreaks(current);

				// Clonar o schedule antes de adicionar no dicionário pra não haver sobrescrita indevida
				scheduleDictionary[currentDateTime] = current.DeepClone();

				// Recalculation runs only if it is requested and both parameters and movements are
				// supplied; it receives current, not the stored clone.
				if (recalcMovements && employeeParameters != null && movements != null)
				{
					List<MovementDto> movementsInSchedule = movements.Where(x => x.IdEmployee == idEmployees && x.Date >= current.StartOfDay && x.Date <= current.EndOfDay).ToList();

					// Recalc status
					if (recalcMovements)
					{
						if (movementsInSchedule.Count > 0)
							RecalcMovements(movementsInSchedule, current, currentDateTime, employeeParameters, employeeAbsences, employeeVacations);

						// An odd movement count left in the window triggers the automatic day
						// close when that global parameter is on.
						if (_logic.Parameters.ParametersDto.AutomaticOutOnDayEnd && movementsInSchedule.Count % 2 != 0)
						{
							AutomaticCloseDaysDto(idEmployees, movementsInSchedule, current, false);
						}
					}
				}
				previous = current;
			}

			return scheduleDictionary;
		}




		/// <summary>
		/// Widens the range to start at midnight the day before and to end at GetEndDay of the day
		/// after. It loads each dataset once for all employees, and GetSchedulesDictionary filters
		/// the shared lists per employee. Absences and vacations are filtered before the call.
		/// </summary>
		public List<EmployeesWorkResumeInformation> BuildEmployeesDataToWorkResume(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate, bool recalcMovements)
		{
			List<EmployeesWorkResumeInformation> employeesData = new List<EmployeesWorkResumeInformation>();

			try
			{
				//startDate che comece um dia antes
				var startDateExtra = startDate.Date.AddDays(-1);
				var endDateExtra = SharedUtils.GetEndDay(endDate.AddDays(1));

				var employeesProfilesSchedules = _logic.Database.GetEmployeeProfileSchedulesListDto(idEmployeesList, startDateExtra, endDateExtra);
				var scheduleChanges = _logic.Database.GetScheduleChangeListDto(idEmployeesList, startDateExtra, endDateExtra);
				var scheduleChangeRequests = _logic.Database.GetScheduleChangeRequestListDto(idEmployeesList, startDateExtra, endDateExtra);
				var scales = _logic.Database.GetScaleListDto(idEmployeesList, startDateExtra, endDateExtra);
				var employees = _logic.Database.GetEmployeeListDto(idEmployeesList);
				var employeeAbsences = _logic.Database.GetAbsencesWithReasonListDto(idEmployeesList, startDateExtra, endDateExtra);
				var employeeVacations = _logic.Database.GetVacationListDto(idEmployeesList, startDateExtra, endDateExtra);
				var movementsList = _logic.Database.GetMovementListDto(idEmployeesList, startDateExtra, endDateExtra, getIgnored: true); // Sempre carregar todos os movimentos pq se não os que estão ignorados não são levados em consideração
				var workResumesList = _logic.Database.GetWorkResumeListDto(idEmployeesList, startDateExtra, endDateExtra);
				var employeeContingentList = _logic.Database.GetEmployeeContingentListDto(idEmployeesList);

				foreach (var employee in employees)
				{
					var absencesList = employeeAbsences.Where(x => x.Absence.IdEmployees == employee.IdEmployees).ToList();
					var vacationsList = employeeVacations.Where(x => x.IdEmployees == employee.IdEmployees).ToList();
					var employeeParameters = GetEmployeeParametersDto(employee);
					var schedulesDictionary = GetSchedulesDictionary(employee.IdEmployees, startDateExtra, endDateExtra, recalcMovements, employeesProfilesSchedules, employeeParameters, movementsList, scheduleChanges, scales, absencesList, vacationsList, scheduleChangeRequests);
					// If the employee list repeats an id, the later pass replaces only
					// SchedulesDictionary and keeps the other lists from the first.
					var present = employeesData.FirstOrDefault(x => x.Employee.IdEmployees == employee.IdEmployees);
					if (present != null)
					{
						present.SchedulesDictionary = schedulesDictionary;
					}
					else
					{
						employeesData.Add(new EmployeesWorkResumeInformation
						{
							Employee = employee,
							SchedulesDictionary = schedulesDictionary,
							EmployeeParameters = employeeParameters,
							AbsencesList = absencesList,
							VacationsList = vacationsList,
							MovementsList = movementsList.Where(x => x.IdEmployee == employee.IdEmployees).ToList(),
							WorkResumesList = workResumesList.Where(x => x.IdEmployee == employee.IdEmployees).ToList(),
							EmployeeContingentList = employeeContingentList.Where(x => x.IdEmployees == employee.IdEmployees).ToList(),
						});		

					}
				}

				// Recarrega os movimentos somente se necessário
				if (recalcMovements)
				{
					// Movements are read again after every employee has been processed, so the
					// returned lists reflect the database as it stands after recalculation.
					movementsList = _logic.Database.GetMovementListDto(idEmployeesList, startDateExtra, endDateExtra, getIgnored: true); // Sempre carregar todos os movimentos pq se não os que estão ignorados não são levados em consideração
					foreach (var employeesWorkResumeInformation in employeesData)
					{
						employeesWorkResumeInformation.MovementsList = movementsList.Where(x => x.IdEmployee == employeesWorkResumeInformation.Employee.IdEmployees).ToList();
					}
				}
				
			}
			catch (Exception ex)
			{
				// Employees already added before the exception are still returned.
				Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") + " Error " + ex.Message, ex);
			}

			return employeesData;
		}

		/// <summary>
		/// An empty id, or an id not found in the cache, falls back to the Oids.idSchedules entry;
		/// the result is a deep clone that the caller may change freely.
		/// </summary>
		private ScheduleDto GetSchedule(Guid scheduleId)
		{
			ScheduleDto schedule;
			if (scheduleId != Guid.Empty)
				schedule = _logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == scheduleId);
			else
				schedule = _logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == Oids.idSchedules);
			if ( schedule == null )
				schedule = _logic.AuxiliarTables.Schedules.FirstOrDefault(x => x.IdSchedules == Oids.idSchedules);

			return schedule.DeepClone();
		}

		/// <summary>
		/// Days without a schedule get an empty break list; otherwise the breaks linked to the
		/// schedule id get their clock times placed inside the day window and their tolerance
		/// bounds derived as in the main loop.
		/// </summary>
		private List<BreakDto> GetScheduleBreaks(ScheduleDto schedule)
		{
			var breakList = new List<BreakDto>();
			// Apply breaks on schedule

			if (schedule.EmployeeHasSchedule)
			{
				breakList = _logic.AuxiliarTables.Breaks.Where(x => x.IdSchedules == schedule.IdSchedules).ToList() ?? new List<BreakDto>();
				foreach (BreakDto b in breakList)
				{
					b.EntryHourDate = SharedUtils.CorrectDate(b.ExitHour, schedule.StartOfDay, schedule.EndOfDay);
					b.ExitHourDate = SharedUtils.CorrectDate(b.EntryHour, schedule.StartOfDay, schedule.EndOfDay);
					b.StartEntryHourDate = b.EntryHourDate.Add(-b.StartEntryHour.TimeOfDay);
					b.StopEntryHourDate = b.EntryHourDate.Add(b.StopEntryHour.TimeOfDay);
					b.StartExitHourDate = b.ExitHourDate.Add(-b.StartExitHour.TimeOfDay);
					b.StopExitHourDate = b.ExitHourDate.Add(b.StopExitHour.TimeOfDay);
					// TsInterval is the span between the two placed dates, and TsDuration is the
					// configured duration read as a time of day.
					b.TsInterval = b.ExitHourDate - b.EntryHourDate;
					b.TsDuration = b.Duration.TimeOfDay;
				}
			}

			return breakList;
		}

		/// <summary>
		/// Builds a settings helper for this employee and returns the settings it resolves.
		/// </summary>
		public EmployeeParameterSettings GetEmployeeParametersDto(EmployeeDto employee)
		{
			EmployeeParameters employeeParameters = new EmployeeParameters(_logic);
			employeeParameters.GetEmployeeParameters(employee);
			return employeeParameters.EmployeeParametersDto;
		}

		/// <summary>
		/// The settings must be loaded into the helper before SaveEmployeeParameters runs, because
		/// the save writes whatever the helper holds for the employee.
		/// </summary>
		public void SaveEmployeeParametersDto(EmployeeParameterSettings employeeParametersDto, EmployeeDto employee)
		{
			EmployeeParameters employeeParameters = new EmployeeParameters(_logic);
			employeeParameters.LoadParameters(employeeParametersDto);
			employeeParameters.SaveEmployeeParameters(employee);
		}
	}
}
