/*
 * Validates absence requests against reason limits, vacation balance and contingent (quota)
 * balances, computes a task-management production index, decides whether a request counts as
 * approved and stores approvals, records approve/delete actions on tracked requests, and writes
 * notification texts to an employee mailbox. CheckReasonsContingent walks each day of the range
 * through Schedules to count days and hours, then writes a new used total into the first
 * contingent row that has room. CheckApprovedOrNot reads the approvals row that
 * AddOrUpdateApprovals writes, and both work by superior levels or by a count of approvals,
 * depending on the parameters. The public methods catch exceptions, log them with the client id
 * prefix when cloud mode is on, and then return a default value.
 */
using System;
using System.Data;
using System.Linq;
using log4net;
using time.track.logic.Dtos;
using time.track.utils;

namespace time.track.logic
{
	public partial class Core
	{
		/// <summary>
		/// Returns an empty string when the absence passes, and also after any exception; otherwise
		/// it returns a localized message ending with the employee number. When the reason needs a
		/// contingent, passing also writes the new used amount to the database, so a successful
		/// check consumes quota.
		/// </summary>
		public string CheckReasonsContingent(string idEmployee, string emplNumber, string idReasons, DateTime startDate, DateTime endDate, bool diasSeguidos, bool insert, bool reasonChanged = false, string idAbsences = "")
		{
			try
			{
				// Guid.Parse throws on a non-GUID idReasons; the catch below turns that into the
				// empty result. An unknown reason skips every check.
				var reason = _logic.AuxiliarTables.Reasons.Where(x => x.IdReasons == Guid.Parse(idReasons)).FirstOrDefault();

				if (reason != null)
				{
					var reasonMinDuration = reason.MinDuration;
					var reasonMaxDuration = reason.MaxDuration;
					// These reason flags are stored as ints, and 1 means on.
					var adjustFixedPeriod = reason.AdjustFixedPeriod == 1 ? true : false;
					var separateFixedPeriod = reason.SeparateFixedPeriod;
					bool discountFromVacations = reason.DiscountFromVacations == 1 ? true : false;
					bool needContingent = reason.NeedContingent == (int)Enums.NeedContingentReason.Yes ? true : false;

					int minDaysUsed = 0;

					// A span of 2 days 9 hours (09:00 Monday to 18:00 Wednesday) gives daysUsed 3,
					// because the 9-hour remainder is at least 7. A 4-hour single-day span gives
					// 0.
					var absenceDuration = endDate - startDate;
					int daysUsed = absenceDuration.Days;

					if (absenceDuration.Hours >= 7)
						daysUsed++;

					// The vacation balance is checked only when a new absence is inserted, not
					// when one is edited.
					if (discountFromVacations && insert)
					{
						System.Data.DataTable dtVacationYearResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, startDate.Year);

						// If the employee has no resume row for the year yet, the code calculates
						// it and reads it again.
						if (dtVacationYearResume.Rows.Count < 1)
						{
							_logic.Core.CalcVacationsResume(idEmployee, startDate.Year);
							dtVacationYearResume = _logic.DbMethods.GetEmployeeYearVacationsResume(idEmployee, startDate.Year);
						}

						if (dtVacationYearResume != null && dtVacationYearResume.Rows.Count > 0)
						{
							var total = SharedUtils.GetDouble(dtVacationYearResume.Rows[0]["total"]);

							var older = SharedUtils.GetDouble(dtVacationYearResume.Rows[0]["older"]);
							// Carried-over days count only once they are approved.
							if (!Convert.ToBoolean(dtVacationYearResume.Rows[0]["olderApproved"]))
								older = 0;

							var used = SharedUtils.GetDouble(dtVacationYearResume.Rows[0]["used"]);
							// With total 22, approved older 3 and used 20, available is 5, so a
							// 6-day request is rejected.
							var available = total + older - used;

							if (daysUsed > available)
								return Resources.Localization.Resx.CannotSelectMoreDaysThanTheDaysYouHaveAvailable + " " + emplNumber + "!";
						}
					}

					double totalHoursAbsence = 0;

					// tempDate keeps the time of day of startDate. A final day is visited only if
					// that time is not later than the time of endDate.
					var tempDate = startDate;
					var defaultAbsenceTime = new TimeSpan(7, 0, 0);

					while (tempDate <= endDate)
					{
						// With diasSeguidos, every calendar day counts, whether or not it has a
						// schedule or is a holiday. Otherwise only scheduled, non-holiday days
						// count.
						Schedules schedules = new Schedules(_logic, idEmployee, tempDate, true);

						if (schedules.SchedulesDto.EmployeeHasSchedule || diasSeguidos)
						{
							if (VerifyHolidays(tempDate, idEmployee) && !diasSeguidos)
							{
								tempDate = tempDate.AddDays(1);
								continue;
							}

							// minDaysUsed is the day count checked against the reason's min and
							// max. It is also what day-based contingents are charged.
							minDaysUsed++;

							// These are reset from the full range on each day, so clamping on one
							// day does not carry into the next.
							DateTime startHourDate = startDate;
							DateTime absenceStopDate = endDate;

							// Clamps the window to the fixed periods of the day's schedule. When
							// both periods are fixed, it runs from the first period's start to the
							// second period's stop.
							if (adjustFixedPeriod)
							{
								if (schedules.SchedulesDto.Fixed1 && schedules.SchedulesDto.Fixed2)
								{
									if (startHourDate < schedules.SchedulesDto.FixedStart1Date)
										startHourDate = schedules.SchedulesDto.FixedStart1Date;

									if (absenceStopDate > schedules.SchedulesDto.FixedStop2Date)
										absenceStopDate = schedules.SchedulesDto.FixedStop2Date;
								}
								else if (schedules.SchedulesDto.Fixed1)
								{
									if (startHourDate < schedules.SchedulesDto.FixedStart1Date)
										startHourDate = schedules.SchedulesDto.FixedStart1Date;

									if (absenceStopDate > schedules.SchedulesDto.FixedStop1Date)
										absenceStopDate = schedules.SchedulesDto.FixedStop1Date;
								}
								else if (schedules.SchedulesDto.Fixed2)
								{
									if (startHourDate < schedules.SchedulesDto.FixedStart2Date)
										startHourDate = schedules.SchedulesDto.FixedStart2Date;

									if (absenceStopDate > schedules.SchedulesDto.FixedStop2Date)
										absenceStopDate = schedules.SchedulesDto.FixedStop2Date;
								}
							}

							TimeSpan absenceTime = new TimeSpan(0, 0, 0, 0);

							// Multi-day ranges always use the schedule calculation. A single day
							// under diasSeguidos is charged a flat 7 hours.
							if (daysUsed > 1)
								absenceTime = CalculateAbsenceTime(schedules.SchedulesDto, tempDate, startHourDate, absenceStopDate, TimeSpan.FromSeconds(0));
							else
							{
								if (!diasSeguidos)
									absenceTime = CalculateAbsenceTime(schedules.SchedulesDto, tempDate, startHourDate, absenceStopDate, TimeSpan.FromSeconds(0));
								else
									absenceTime = defaultAbsenceTime;
							}

							// Strips whole days, so a result of 1.03:00 adds 3 hours. Each day
							// contributes less than 24 hours.
							if (absenceTime.Days >= 1)
								absenceTime = absenceTime.Subtract(new TimeSpan(absenceTime.Days, 0, 0, 0));

							totalHoursAbsence += absenceTime.TotalHours;
						}

						tempDate = tempDate.AddDays(1);
					}

					// Rounded to two decimals before it is compared with the hour balances below.
					totalHoursAbsence = Math.Round(totalHoursAbsence, 2);

					// A min or max of 0 means that limit is not enforced.
					if (reasonMinDuration != 0 && minDaysUsed < reasonMinDuration)
						return Resources.Localization.Resx.NotHaveTheMinimumNumberOfDaysSelectedToUseThisAbsence + " " + emplNumber + "!";

					if (reasonMaxDuration != 0 && minDaysUsed > reasonMaxDuration)
						return Resources.Localization.Resx.HaveSelectedMoreDaysThanAllowedToBeAbleToUseThisAbsenceReason + " " + emplNumber + "!";

					if (needContingent)
					{
						// An insert, or an edit that changed the reason, charges the full amount.
						// An edit that keeps the reason only charges the extra hours in the else
						// branch.
						if ((insert || (!insert & reasonChanged)))
						{
							var employee = _logic.Database.GetEmployeeDto(Guid.Parse(idEmployee));
							// Contingent values are recalculated before they are read by date, so
							// the balances below reflect the current state.
							CalcEmployeeContingent(employee, null, startDate);

							bool contingentFound = false;
							bool valuesInContingent = false;

							var dtContingentValues = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployee, startDate);

							// For each contingent linked to the reason, the employee's value rows
							// at startDate are tried in order, and the first row with room
							// receives the new used total. contingentFound means a linked
							// contingent has rows; valuesInContingent means a row was updated.
							foreach (DataRow dr in _logic.DbMethods.getReasonsContingent(idReasons).Rows)
							{
								DataRow[] rows = dtContingentValues.Select($"idContingent = '{dr["idContingent"]}' ");

								if (rows.Length == 0)
									continue;

								contingentFound = true;

								foreach (var row in rows)
								{

									// Days example: balance 5, used 3 and a 2-day request gives 5,
									// which fits, so 5 is written. A 3-day request gives 6, which
									// is over the balance, so the next row is tried.
									if (row["daysOrHours"].ToString() == ((int)Enums.DaysOrHours.Days).ToString())
									{
										int balanceDays = Convert.ToInt32(row["balanceDays"]);
										int usedDays = Convert.ToInt32(row["usedDays"]);

										if (minDaysUsed + usedDays > balanceDays)
											continue;

										_logic.DbMethods.updateEmployeeContingentValues(row["idEmployeesContingentValues"].ToString(), (minDaysUsed + usedDays));
										valuesInContingent = true;

										break;
									}
									else
									{
										double balanceHours = SharedUtils.GetDouble(row["balanceHours"]);
										double usedHours = SharedUtils.GetDouble(row["usedHours"]);

										// Hours example: balance 10, used 7.5 and 2.5 requested
										// hours writes 10. Anything above 2.5 moves on to the next
										// row.
										if (totalHoursAbsence + usedHours <= balanceHours)
										{
											_logic.DbMethods.updateEmployeeContingentValues(row["idEmployeesContingentValues"].ToString(), (totalHoursAbsence + usedHours));
											valuesInContingent = true;

											break;
										}
									}
								}

								if (valuesInContingent)
									break;
							}

							// The no-quota message takes precedence when no linked contingent has
							// any row for the employee.
							if (!contingentFound)
								return Resources.Localization.Resx.DoesNotHaveNecessaryQuotaToUseAbsence + " " + emplNumber + "!";

							if (!valuesInContingent)
								return Resources.Localization.Resx.TheEmployeeHasNoBalanceToUseThisAbsence + " " + emplNumber + "!";
						}
						else
						{
							// Only an existing absence with a GUID id is compared. The id "-1" and
							// an empty id skip the check.
							if (!string.IsNullOrEmpty(idAbsences) && idAbsences != "-1" && Guid.TryParse(idAbsences, out Guid absenceGuid))
							{
								AbsenceDto absence = _logic.Database.GetAbsenceDto(absenceGuid);

								if (absence != null)
								{
									var employee = _logic.Database.GetEmployeeDto(Guid.Parse(idEmployee));
									CalcEmployeeContingent(employee, null, startDate);

									// The stored duration is rebuilt from Hours and Minutes. Only
									// an increase over it is charged to the contingent.
									var absenceDurations = new TimeSpan(absence.Hours, absence.Minutes, 0);
									var absenceHours = absenceDurations.TotalHours;

									if (totalHoursAbsence > absenceHours)
									{
										// A stored 3h30 (3.5) edited to 5 hours charges the
										// 1.5-hour difference.
										var diferencaHoras = totalHoursAbsence - absenceHours;
										var backContingentOk = false;

										var dtContingentValues = _logic.DbMethods.getEmployeeContingentValuesByDate(idEmployee, startDate);

										foreach (DataRow dr in _logic.DbMethods.getReasonsContingent(idReasons).Rows)
										{
											DataRow[] rows = dtContingentValues.Select($"idContingent = '{dr["idContingent"]}' ");

											if (rows.Length == 0)
												continue;

											foreach (var row in rows)
											{

												// A day-based row accepts the edit without writing
												// anything.
												if (row["daysOrHours"].ToString() == ((int)Enums.DaysOrHours.Days).ToString())
												{
													backContingentOk = true;
													break;
												}

												double balanceHours = SharedUtils.GetDouble(row["balanceHours"]);
												double usedHours = SharedUtils.GetDouble(row["usedHours"]);

												if (diferencaHoras + usedHours <= balanceHours)
												{
													_logic.DbMethods.updateEmployeeContingentValues(row["idEmployeesContingentValues"].ToString(), (diferencaHoras + usedHours));
													backContingentOk = true;

													break;
												}
											}

											if (backContingentOk)
												break;
										}

										if (!backContingentOk)
											return Resources.Localization.Resx.TheEmployeeHasNoBalanceToUseThisAbsence + " " + emplNumber + "!";

									}

								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// After logging, execution falls through to the empty result, which callers see
				// the same way as a pass.
				Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") ?? "", ex);
			}

			return "";
		}

		/// <summary>
		/// Returns the production index for an employee and task: a fixed value, or an average of
		/// past production. On exception it returns -1.
		/// </summary>
		public double RecalcTaskManagementProduction(string idEmployees, DateTime startDate, string idTaskManagement, int taskManagementIndexType, double taskManagementIndexValue)
		{
			try
			{
				// Type -1 means the caller does not know the index, so it is loaded from the task
				// record. It defaults to type 0 with value 0 when no record exists.
				if (taskManagementIndexType == -1)
				{
					taskManagementIndexType = 0;
					taskManagementIndexValue = 0;
					DataTable dt = _logic.DbMethods.getTaskManagementById(idTaskManagement);
					if (dt != null && dt.Rows.Count > 0)
					{
						taskManagementIndexType = Convert.ToInt32(dt.Rows[0]["taskManagementIndexType"]);
						taskManagementIndexValue = SharedUtils.GetDouble(dt.Rows[0]["taskManagementIndexValue"]);
					}
				}

				// A per-employee index row, when present, overrides the values passed in or loaded
				// above.
				DataTable dtTaskManagementEmployees = _logic.DbMethods.getEmployeesTaskManagementIndexByTaskManagement(idEmployees,idTaskManagement);
				if (dtTaskManagementEmployees != null && dtTaskManagementEmployees.Rows.Count > 0)
				{
					try
					{
						// If a conversion fails, the error is logged, and any value not yet
						// assigned keeps its earlier setting.
						taskManagementIndexType = Convert.ToInt32(dtTaskManagementEmployees.Rows[0]["taskManagementIndexType"]);
						taskManagementIndexValue = SharedUtils.GetDouble(dtTaskManagementEmployees.Rows[0]["taskManagementIndexValue"]);
					}
					catch (Exception ex)
					{
						Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") ?? "", ex);
					}

				}



				double taskManagementIndexValueCalculate = 0;
				int count;
				double totalAverage;
				DateTime endDate, startDateIndex;
				DataTable dtIndex;
				// Any type other than 0, 1 or 2 returns 0. Types 1 and 2 also return 0 when the
				// query finds no rows.
				switch (taskManagementIndexType)
				{
					case 0:
						taskManagementIndexValueCalculate = taskManagementIndexValue;
						break;
					case 1:
						count = 0;
						totalAverage = 0;
						// Days window: for startDate on day 10 with value 7, endDate is 23:59:59
						// on day 9. Subtracting 7 days gives day 2, and .Date widens the query
						// start to midnight on day 2.
						startDateIndex = startDate.Date;
						endDate = startDateIndex.AddSeconds(-1);
						startDateIndex = endDate.AddDays(-taskManagementIndexValue);
						dtIndex = _logic.DbMethods.getTaskManagementProductionByDateAndIdEmployees(startDateIndex.Date, endDate, idEmployees);
						if (dtIndex != null && dtIndex.Rows.Count > 0)
						{
							foreach (DataRow item in dtIndex.Rows)
							{
								count++;
								// Each row's "average" counts equally, and rows are not weighted.
								totalAverage += SharedUtils.GetDouble(item["average"]);
							}
						}

						if (count > 0)
						{
							taskManagementIndexValueCalculate = Math.Round(totalAverage / count, 2);
						}

						break;
					case 2:
						count = 0;
						totalAverage = 0;
						startDateIndex = startDate.Date;
						// Months window: the value is truncated to an int. With value 2 in month
						// M, the query runs from the first of month M-2 to the last second of
						// month M-1.
						startDateIndex = startDateIndex.AddMonths(-(int)taskManagementIndexValue);
						startDateIndex = new DateTime(startDateIndex.Year, startDateIndex.Month, 1);
						dtIndex = _logic.DbMethods.getTaskManagementProductionByDateAndIdEmployees(startDateIndex, startDateIndex.AddMonths((int)taskManagementIndexValue).AddSeconds(-1), idEmployees);
						if (dtIndex != null && dtIndex.Rows.Count > 0)
						{
							foreach (DataRow item in dtIndex.Rows)
							{
								count++;
								totalAverage += SharedUtils.GetDouble(item["average"]);
							}
						}

						if (count > 0)
						{
							taskManagementIndexValueCalculate = Math.Round(totalAverage / count, 2);
						}

						break;
				}

				return taskManagementIndexValueCalculate;
			}
			catch (Exception ex)
			{
				Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") ?? "", ex);
			}

			return -1;
		}

      /// <summary>
      /// Returns whether the request counts as approved after this action. It uses superior levels
      /// or a count of approvals, depending on the parameters and the type; false is kept on
      /// exception.
      /// </summary>
      public bool CheckApprovedOrNot(string type, string idGeneral, string idEmployeeMakesRequest, string idEmployeeForWichIsRequest, bool automaticApproval, bool insert = false, bool isToApprove = true)
		{
         bool approved = false;

         try
         {
            // A request made for oneself skips every rule and takes the automatic-approval flag.
            if (idEmployeeForWichIsRequest == idEmployeeMakesRequest)
            {
               approved = automaticApproval;
               return approved;
            }

            DataTable dt = new DataTable();

            // Stored approval progress is read only when an existing record is being edited. "-1"
            // marks a record without an id.
            if (!insert && idGeneral != "-1")
				    dt = _logic.DbMethods.GetApprovalsById(idGeneral);

            bool requiresApprovalCheck =
               (type == "vacations" && _logic.Parameters.ParametersDto.ApprovalVacationsRequired) ||
               (type == "absences" && _logic.Parameters.ParametersDto.ApprovalAbsencesRequired) ||
               (type == "moviments" && _logic.Parameters.ParametersDto.ApprovalMovimentsRequired) ||
               (type == "extraHours" && _logic.Parameters.ParametersDto.ApprovalExtraHoursRequired) ||
               (type == "newEmployee" && _logic.Parameters.ParametersDto.ApprovalNewEmployeesRequired) ||
               (type == "editEmployee" && _logic.Parameters.ParametersDto.ApprovalEditEmployeesRequired) ||
               (type == "deleteEmployee" && _logic.Parameters.ParametersDto.ApprovalDeleteEmployeesRequired);

            // Types whose approval parameter is off, and unknown type strings, are approved
            // straight away.
            if (!requiresApprovalCheck)
            {
               approved = true;
               return approved;
            }

            bool isApprovalByLevelsRequired = _logic.Parameters.ParametersDto.ApprovalByLevels &&
               ((type == "vacations" && _logic.Parameters.ParametersDto.ApprovalByLevelsVacations) ||
               (type == "absences" && _logic.Parameters.ParametersDto.ApprovalByLevelsAbsences) ||
               (type == "moviments" && _logic.Parameters.ParametersDto.ApprovalByLevelsMoviments) ||
               (type == "extraHours" && _logic.Parameters.ParametersDto.ApprovalByLevelsExtraHours));

            if (isApprovalByLevelsRequired)
            {
               int iLevel = 0;
               int iCustomLevel = -1;

               // For absences that do not require all superior levels, the last entry of the
               // comma-separated customApprovalLevels is the target level. A non-numeric entry
               // leaves -1, meaning no custom target.
               if (type == "absences" && idGeneral != "-1")
               {
                  DataTable dtAbsence = _logic.DbMethods.GetAbsence(idGeneral);

                  if (dtAbsence != null && dtAbsence.Rows.Count > 0 && !Convert.ToBoolean(dtAbsence.Rows[0]["allSuperiorLevels"]))
                  {
                     string[] lvs = dtAbsence.Rows[0]["customApprovalLevels"].ToString().Split(',');

                     if (lvs.Length > 0 && !int.TryParse(lvs[lvs.Length - 1], out iCustomLevel))
                     {
                        iCustomLevel = -1;
                     }
                  }
               }

               // Starts from the level already reached, then raises it to the approver's own
               // superior level when the approver is one of the target's superiors.
               if (dt.Rows.Count > 0)
                  iLevel = Convert.ToInt32(dt.Rows[0]["levelOfApproval"]);

               DataTable dtSuperior = _logic.DbMethods.GetEmployeeSuperior(idEmployeeForWichIsRequest);

               if (isToApprove)
               {
                  foreach (DataRow dr in dtSuperior.Rows)
                  {
                     if (dr["idEmployeesSuperior"].ToString() == idEmployeeMakesRequest && iLevel < Convert.ToInt32(dr["level"]))
                     {
                        iLevel = Convert.ToInt32(dr["level"]);
                        break;
                     }
                  }
               }

               string approvalType = "";

               // Only absences, vacations and moviments have a code. For extraHours the code stays
               // "", and Contains("") is true, so every superior counts toward maxLevel.
               if (type == "absences")
                  approvalType = "0";
               else if (type == "vacations")
                  approvalType = "1";
               else if (type == "moviments")
                  approvalType = "2";

               int maxLevel = 0;

               foreach (DataRow dr in dtSuperior.Rows)
               {
                  string typesOfLevel = dr["typeOfLevel"].ToString();
                  int level = Convert.ToInt32(dr["level"]);

                  if (typesOfLevel.Contains(approvalType) && level > maxLevel)
                     maxLevel = level;
               }

               // Approved when the employee has no superiors, when the highest applicable level is
               // reached, or when the custom target is reached. For example, custom "10,30" and
               // approver level 30 approve even when maxLevel is 40. Otherwise level mode stays
               // unapproved.
               if (dtSuperior.Rows.Count == 0 || iLevel >= maxLevel || (iCustomLevel > -1 && iLevel >= iCustomLevel))
               {
                  approved = true;
                  return approved;
               }
            }
            else if (_logic.Parameters.ParametersDto.RequiredNumberOfApprovals)
            {
               // An absence's own numberOfApprovalsRequired overrides the global count, but only
               // when it is greater than 0.
               int iNumber = _logic.Parameters.ParametersDto.NumberOfApprovals;

               if (type == "absences" && idGeneral != "-1")
               {
                  DataTable dtAbsence = _logic.DbMethods.GetAbsence(idGeneral);
                  int iTmpNumber = 0;
                  if (dtAbsence != null && dtAbsence.Rows.Count > 0 && int.TryParse(dtAbsence.Rows[0]["numberOfApprovalsRequired"].ToString(), out iTmpNumber) && iTmpNumber > 0)
                  {
                     iNumber = iTmpNumber;
                  }
               }

               int iNumberApprovals = 0;

               // The current action counts as one approval. With 2 required and 1 stored,
               // approving now reaches 2 and approves.
               if (isToApprove)
                  iNumberApprovals = 1;

               if (dt.Rows.Count > 0)
                  iNumberApprovals += Convert.ToInt32(dt.Rows[0]["numberOfApprovals"]);

               if (iNumberApprovals >= iNumber)
                  approved = true;
            }
            else
            {
               approved = true;
            }
         }
         catch (Exception ex)
         {
            Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") ?? "", ex);
         }

         return approved;
      }


      /// <summary>
      /// Returns -2 when the approver already appears in the stored list, and 1 in every other
      /// case, including errors. It updates the approvals row for idGeneral, or creates one.
      /// </summary>
      public int AddOrUpdateApprovals(string type, string idGeneral, string idEmployeeMakesRequest, string idEmployeeForWichIsRequest, bool approved, bool isToApprove)
		{
         try
         {
            string idApprovals = "";
            int numberOfApprovals = 0;
            int levelOfApproval = 0; // O nº do nível superior, por exemplo: 30, 40, etc...
            string listIdEmployees = "";
            DataTable dt = _logic.DbMethods.GetApprovalsById(idGeneral);

            if (dt != null && dt.Rows.Count > 0)
            {
               DataRow dr = dt.Rows[0];
               idApprovals = dr["idApprovals"].ToString();
               listIdEmployees = dr["idEmployeesWhoApproved"].ToString();
               numberOfApprovals = Convert.ToInt32(dr["numberOfApprovals"]);
               levelOfApproval = Convert.ToInt32(dr["levelOfApproval"]);

               // The check is a substring search in the semicolon-joined list of employee ids.
               if (listIdEmployees.Contains(idEmployeeMakesRequest))
               {
                  return -2;
               }

               // A non-approving action on an existing row leaves that row untouched.
               if (!isToApprove)
                  return 1;

               UpdateApproval(ref listIdEmployees, idEmployeeMakesRequest, ref numberOfApprovals, ref levelOfApproval, type, idEmployeeForWichIsRequest, approved, idGeneral);

               _logic.DbMethods.UpdateApprovals(idApprovals, listIdEmployees, numberOfApprovals, levelOfApproval, approved);
            }
            else
            {
               // For a new row, an approving action records the approver and their effect. A
               // non-approving level-based absence only moves the level to just below its first
               // custom level.
               if (isToApprove)
               {
                  listIdEmployees = idEmployeeMakesRequest;
                  UpdateApproval(ref listIdEmployees, idEmployeeMakesRequest, ref numberOfApprovals, ref levelOfApproval, type, idEmployeeForWichIsRequest, approved, idGeneral);
               }
               else if (_logic.Parameters.ParametersDto.ApprovalByLevels && type == "absences" && _logic.Parameters.ParametersDto.ApprovalByLevelsAbsences) // se não está aprovado e é por níveis de aprovação
               {
                  AdjustLevelOfApproval(type, idGeneral, ref levelOfApproval, approved);
               }

               _logic.DbMethods.AddApprovals(type, idGeneral, listIdEmployees, numberOfApprovals, levelOfApproval, approved);
            }

         }
            catch (Exception ex)
         {
            Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") ?? "", ex);
         }

         return 1;
      }

      /// <summary>
      /// Appends the approver to the semicolon-joined list, then raises the level in level mode or
      /// adds one to the count in count mode.
      /// </summary>
      private void UpdateApproval(ref string listIdEmployees, string idEmployeeMakesRequest, ref int numberOfApprovals, ref int levelOfApproval, string type, string idEmployeeForWichIsRequest, bool approved, string idGeneral)
      {
         if (!string.IsNullOrEmpty(listIdEmployees))
            listIdEmployees += ";";

         listIdEmployees += idEmployeeMakesRequest;

         // Passing false keeps count mode from being treated as level mode here, so the else
         // branch can increment the count.
         bool isApprovalByLevelsRequired = IsApprovalByLevelsRequired(type, false);
         if (isApprovalByLevelsRequired)
         {
            AdjustLevelOfApproval(type, idGeneral, ref levelOfApproval, approved, idEmployeeMakesRequest, idEmployeeForWichIsRequest);
         }
         else if (_logic.Parameters.ParametersDto.RequiredNumberOfApprovals)
         {
            numberOfApprovals += 1;
         }
      }

      /// <summary>
      /// True when level mode is on for this type. When numberOfApprovals is true, it is also true
      /// whenever count mode is on.
      /// </summary>
      private bool IsApprovalByLevelsRequired(string type, bool numberOfApprovals)
      {
         return (_logic.Parameters.ParametersDto.ApprovalByLevels &&
                   (type == "vacations" && _logic.Parameters.ParametersDto.ApprovalByLevelsVacations ||
                    type == "absences" && _logic.Parameters.ParametersDto.ApprovalByLevelsAbsences ||
                    type == "moviments" && _logic.Parameters.ParametersDto.ApprovalByLevelsMoviments ||
                    type == "extraHours" && _logic.Parameters.ParametersDto.ApprovalByLevelsExtraHours))
                || numberOfApprovals && _logic.Parameters.ParametersDto.RequiredNumberOfApprovals;
      }

      /// <summary>
      /// First raises levelOfApproval to the approver's level among the target's superiors. For
      /// unapproved absences with custom levels, it then steps up until the next level appears in
      /// the list.
      /// </summary>
      private void AdjustLevelOfApproval(string type, string idGeneral, ref int levelOfApproval, bool approved, string idEmployeeMakesRequest = null, string idEmployeeForWichIsRequest = null)
      {
         if (!string.IsNullOrEmpty(idEmployeeMakesRequest) && !string.IsNullOrEmpty(idEmployeeForWichIsRequest))
         {
            DataTable dtSuperior = _logic.DbMethods.GetEmployeeSuperior(idEmployeeForWichIsRequest);
            foreach (DataRow dr in dtSuperior.Rows)
            {
               if (dr["idEmployeesSuperior"].ToString() == idEmployeeMakesRequest && levelOfApproval < Convert.ToInt32(dr["level"]))
               {
                  levelOfApproval = Convert.ToInt32(dr["level"]);
                  break;
               }
            }
         }

         if (type == "absences" && idGeneral != "-1" && !approved)
         {
            DataTable dtAbsence = _logic.DbMethods.GetAbsence(idGeneral);
            if (dtAbsence != null && dtAbsence.Rows.Count > 0 && !Convert.ToBoolean(dtAbsence.Rows[0]["allSuperiorLevels"]))
            {
               string customApprovalLevels = dtAbsence.Rows[0]["customApprovalLevels"].ToString();
               // Stops one below the next listed level, capped at 20. From 0 with "3,5", it stops
               // at 2, because "3" is found when it checks 2+1. The test is a substring search on
               // the raw list.
               while (!customApprovalLevels.Contains((levelOfApproval + 1).ToString()) && levelOfApproval < 20)
               {
                  levelOfApproval += 1;
               }
            }
         }
      }


      /// <summary>
      /// Records who approved or deleted the tracked request for idGeneral, creating the tracking
      /// record on first use. The approver defaults to the logged-in employee.
      /// </summary>
      public void CheckTrackingRequests(string idGeneral, string type, string idEmployee, bool approved, bool delete, string idEmployeeApproveReject = "")
		{
			try
			{
            idEmployeeApproveReject = string.IsNullOrEmpty(idEmployeeApproveReject) ? _logic.EmployeeDetails.Employee.IdEmployees.ToString() : idEmployeeApproveReject;

            DataTable dt = _logic.DbMethods.getTrackingRequestsByIdGeneral(idGeneral);
            if (dt != null && dt.Rows.Count > 0)
            {
               string idTrackingRequests = dt.Rows[0]["idTrackingRequests"].ToString();
               string listEmployeesApproved = dt.Rows[0]["idEmployeesApprovedRejected"].ToString();
               string listEmployeesDeleted = dt.Rows[0]["idEmployeesDeleted"].ToString();

               // An existing record is changed only for an approve or delete action.
               if (approved || delete)
               {
                  UpdateApprovalAndDeletion(type, approved, delete, idEmployeeApproveReject, idTrackingRequests, ref listEmployeesApproved, ref listEmployeesDeleted);
               }
            }
            else
            {
               // A new record is inserted first, so its id can receive the approved and deleted
               // flags.
               string idInserted = _logic.DbMethods.addTrackingRequests(type, idGeneral, idEmployee, DateTime.Now, idEmployeeApproveReject);
               HandleNewTrackingRequest(idInserted, approved, delete, idEmployeeApproveReject);
            }
         }
         catch (Exception ex)
			{
				Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") ?? "", ex);
			}
		}

      /// <summary>
      /// In level or count mode, each distinct employee is appended to the lists. Otherwise only
      /// the first approver and the first deleter are stored.
      /// </summary>
      private void UpdateApprovalAndDeletion(string type, bool approved, bool delete, string idEmployeeApproveReject, string idTrackingRequests, ref string listEmployeesApproved, ref string listEmployeesDeleted)
      {
         bool isApprovalByLevelsRequired = IsApprovalByLevelsRequired(type, true);

         if (isApprovalByLevelsRequired)
         {
            if (approved && !listEmployeesApproved.Contains(idEmployeeApproveReject))
            {
               UpdateListAndDb(ref listEmployeesApproved, idEmployeeApproveReject, idTrackingRequests, approved, true);
            }

            if (delete && !listEmployeesDeleted.Contains(idEmployeeApproveReject))
            {
               UpdateListAndDb(ref listEmployeesDeleted, idEmployeeApproveReject, idTrackingRequests, delete, false);
            }
         }
         else
         {
            if (approved && string.IsNullOrEmpty(listEmployeesApproved))
            {
               UpdateListAndDb(ref listEmployeesApproved, idEmployeeApproveReject, idTrackingRequests, approved, true);
            }

            if (delete && string.IsNullOrEmpty(listEmployeesDeleted))
            {
               UpdateListAndDb(ref listEmployeesDeleted, idEmployeeApproveReject, idTrackingRequests, delete, false);
            }
         }
      }

      private void HandleNewTrackingRequest(string idTrackingRequests, bool approved, bool delete, string idEmployeeApproveReject)
      {
         if (approved)
         {
            _logic.DbMethods.updateTrackingRequestsApproved(idTrackingRequests, "true", idEmployeeApproveReject, DateTime.Now);
         }

         // A deletion also sets approved to "false", so a deleted request never reads as approved.
         if (delete)
         {
            _logic.DbMethods.updateTrackingRequestsApproved(idTrackingRequests, "false", idEmployeeApproveReject, DateTime.Now);
            _logic.DbMethods.updateTrackingRequestsDeleted(idTrackingRequests, "true", idEmployeeApproveReject, DateTime.Now);
         }
      }

      /// <summary>
      /// Appends the employee to the semicolon-joined list, then stores the list with the status
      /// flag in the approved columns or the deleted columns.
      /// </summary>
      private void UpdateListAndDb(ref string list, string idEmployeeApproveReject, string idTrackingRequests, bool status, bool isApproval)
      {
         if (!string.IsNullOrEmpty(list))
            list += ";";

         list += idEmployeeApproveReject;

         if (isApproval)
         {
            _logic.DbMethods.updateTrackingRequestsApproved(idTrackingRequests, status.ToString(), list, DateTime.Now);
         }
         else
         {
            _logic.DbMethods.updateTrackingRequestsDeleted(idTrackingRequests, status.ToString(), list, DateTime.Now);
         }
      }

      /// <summary>
      /// Writes a mailbox message chosen by the alert type id; the other text uses
      /// strApprovedDeleted. Unlisted alert types write nothing.
      /// </summary>
      public void MailBox(string idEmployee, string idAlertsType, DateTime occurrenceDate, string strApprovedDeleted)
		{
			try
			{
				// The first three ids tell the requester what happened to their request, and the
				// last argument is false. The later branches describe an employee's action and
				// pass true.
				if(idAlertsType == "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc" || idAlertsType == "9b2888f4-b719-4c9c-9201-3964eab4e3e6" || idAlertsType == "48dedf33-5a46-4842-a112-01c15a3f46bb")
				{
					string type = "ausência/movimento/férias";

					if (idAlertsType == "b73c72d0-0f94-44cd-8a1c-74c43cf1f3fc")
						type = "ausência";
					else if (idAlertsType == "9b2888f4-b719-4c9c-9201-3964eab4e3e6")
						type = "movimento";
					else if (idAlertsType == "48dedf33-5a46-4842-a112-01c15a3f46bb")
						type = "férias";

					string MyText = $"O seu pedido de {type} foi {strApprovedDeleted} no dia {Utils.DateTimeToString(occurrenceDate)}";
					_logic.DbMethods.AddMailBox(idEmployee, idAlertsType, occurrenceDate, MyText, false);

				}else if (idAlertsType == "c843159b-7162-46b3-93fa-6620b5e95190" || idAlertsType == "6534b33a-e945-432a-90fa-645669c3eb03" || idAlertsType == "520c60be-a294-4a5d-a37a-e2b20fafb567")
				{
					// The message needs the employee's name and number. If the employee is not
					// found, nothing is written.
					DataTable dt = _logic.DbMethods.getEmployee(idEmployee, false);
					if(dt != null && dt.Rows.Count > 0 )
					{
						string type = "ausência/movimento/férias";

						if (idAlertsType == "c843159b-7162-46b3-93fa-6620b5e95190")
							type = "ausência";
						else if (idAlertsType == "6534b33a-e945-432a-90fa-645669c3eb03")
							type = "movimento";
						else if (idAlertsType == "520c60be-a294-4a5d-a37a-e2b20fafb567")
							type = "férias";

						string MyText = $"O funcionário {dt.Rows[0]["name"].ToString()}, com o número {dt.Rows[0]["number"].ToString()} submeteu um pedido de {type} na data {Utils.DateTimeToString(occurrenceDate)}";
						_logic.DbMethods.AddMailBox(idEmployee, idAlertsType, occurrenceDate, MyText, true);
					}
				}else if(idAlertsType == "08d8268f-7d1f-4cc5-9380-0238302a9f21")
				{
					// This single alert id reports that a vacation day was unmarked.
					DataTable dt = _logic.DbMethods.getEmployee(idEmployee, false);
					if (dt != null && dt.Rows.Count > 0)
					{
						string type = "férias";

						string MyText = $"O funcionário {dt.Rows[0]["name"].ToString()}, com o número {dt.Rows[0]["number"].ToString()} desmarcou um dia de {type} na data {Utils.DateTimeToString(occurrenceDate)}";
						_logic.DbMethods.AddMailBox(idEmployee, idAlertsType, occurrenceDate, MyText, true);
					}
				}
				else if (idAlertsType == "employees")
				{
					// The "employees" type reports a data-change request, with strApprovedDeleted
					// describing the change.
					DataTable dt = _logic.DbMethods.getEmployee(idEmployee, false);
					if (dt != null && dt.Rows.Count > 0)
					{
						string myText = $"O funcionário {dt.Rows[0]["name"].ToString()}, com o número {dt.Rows[0]["number"].ToString()} submeteu um pedido de alteração de dados ({strApprovedDeleted}) na data {Utils.DateTimeToString(occurrenceDate)}";
						_logic.DbMethods.AddMailBox(idEmployee, idAlertsType, occurrenceDate, myText, true);
					}
				}

			}
			catch (Exception ex)
			{
				// Errors are logged only, and the message is simply not written.
				Shared.Log.Error((_logic.UseCloud ? _logic.ClientId + " " : "") ?? "", ex);
			}
		}
	}
}
