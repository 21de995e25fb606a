/*
 * Recomputes today's attendance statistics and saves them. It first collects the day's scheduled
 * operations into the shared Operations list and drops those dated before today. It then passes
 * the day's schedules and a set of exception schedule ids to LoadEmployeesInfoBasedOnTheLastMovs,
 * which fills nine employee category lists by reference. The lists are thinned so that a name
 * found in an earlier category is removed from later ones, written back to Core and stored through
 * addStatisticsToDB. Any exception is logged rather than rethrown, and the finish message is
 * logged either way.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Linq;
using log4net;
using time.track.utils;
using System.Collections.Generic;
using time.track.logic.Dtos;
using System.Windows.Forms;

namespace time.track.logic
{
	public partial class Core
	{
		public void calcStatistics()
		{
			try
			{
				// AddNewOperations appends to Operations without creating it, so the list has to
				// exist before that call.
				if(Operations == null)
				{
					Operations = new ArrayList();
				} 
				Shared.Log.Info((_logic.UseCloud ? _logic.ClientId + " " : "") + " Start Recalc statistics " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				// Every category list is replaced with a new one on each recalculation, so no name
				// carries over from the previous run.
				_logic.Core.EmployeesIN = new ArrayList();
				_logic.Core.EmployeesLATE = new ArrayList();
				_logic.Core.EmployeesONBREAK = new ArrayList();
				_logic.Core.EmployeesLATEOUT = new ArrayList();
				_logic.Core.EmployeesFAULTS = new ArrayList();
				_logic.Core.EmployeesEXTRAHOURS = new ArrayList();
				_logic.Core.EmployeesVACANCIES = new ArrayList();
				_logic.Core.EmployeesABCENSES = new ArrayList();
				_logic.Core.EmployeesOthers = new ArrayList();

				// idSubsitutions holds schedule ids from substitution operations that fall before
				// today. exceptionExits holds schedule ids that are sent to the loader as
				// exceptions.
				ArrayList idSubsitutions = new ArrayList();
				ArrayList exceptionExits = new ArrayList();

				DaysInformation newDay = _logic.Core.LoadDayInformation(_logic.Core.DateToday);
				AddNewOperations(newDay);
				
				// Sorting ascending puts the oldest operations at the front, so the loop below can
				// remove them from index 0 until it reaches one that is not before DateToday.
				Operations.Sort(new OperationComparer(SortDirection.Asc));
				//remove operações anteriores de hoje
				if(Operations.Count > 0)
				{
					CoreOperations firstOp = (CoreOperations)Operations[0];
					while (_logic.Core.DateToday > firstOp.OperationTime)
					{
						// Before a substitution operation is discarded, its schedule id is
						// recorded so that the schedule can be left out of usedSchedules further
						// down.
						if (firstOp.OperationType == (int)OperationType.Substitution)
						{
							idSubsitutions.Add(firstOp.IdCoreSchedule);
						}

						Operations.Remove(Operations[0]);
						if(Operations.Count == 0)
						{
							break;
						}

						firstOp = (CoreOperations)Operations[0];
					}

					// Only operations at or after DateToday remain here. Each one of Exception
					// type adds its schedule id to exceptionExits.
					for (int i = 0; i < Operations.Count; i++)
					{
						CoreOperations today = (CoreOperations)Operations[i];

						if (today.OperationType == (int)OperationType.Exception)
						{
							exceptionExits.Add(today.IdCoreSchedule);
						}
					}

				}

				_logic.Core.EmployeesVACANCIES.AddRange(newDay.EmployeesOnVacations);
				_logic.Core.EmployeesABCENSES.AddRange(newDay.EmployeesOnAbsences);
				_logic.Core.EmployeesFAULTS.AddRange(newDay.EmployeesFault);
			
				System.Collections.ArrayList schedulesToday = new System.Collections.ArrayList();
				schedulesToday.AddRange(newDay.CoreSchedules);

				ArrayList usedSchedules = new ArrayList();
				// usedSchedules is a separate copy, so schedules can be removed from it while
				// schedulesToday is still being enumerated.
				usedSchedules.AddRange(schedulesToday);

				foreach (CoreSchedules item in schedulesToday)
				{
					// This branch is taken only when the schedule has at least one row and its
					// first row's "isento" value converts to true.
					if (item.Schedule.Rows.Count != 0 && System.Convert.ToBoolean(item.Schedule.Rows[0]["isento"]))
					{
						// The continue also skips the substitution check below, so a schedule of
						// this kind dated before today stays in usedSchedules.
						if (item.Date.Date < DateToday.Date)
						{
							continue;
						}
						if (item.Date.Date > DateToday.Date)
						{
							exceptionExits.Add(item.Id);
						}					
					}

					foreach (int id in idSubsitutions)
					{
						if (item.Id == id)
						{
							usedSchedules.Remove(item);
							break;
						}
					}
				}


				ArrayList employeesIn = _logic.Core.EmployeesIN;
				ArrayList late = _logic.Core.EmployeesLATE;
				ArrayList latout = _logic.Core.EmployeesLATEOUT;
				ArrayList lb = _logic.Core.EmployeesONBREAK;
				ArrayList fault = _logic.Core.EmployeesFAULTS;
				ArrayList vac = _logic.Core.EmployeesVACANCIES;
				ArrayList abc = _logic.Core.EmployeesABCENSES;
				ArrayList eh = _logic.Core.EmployeesEXTRAHOURS;
				ArrayList oth = _logic.Core.EmployeesOthers;
				// The lists are passed by ref, so the loader may replace them. The local variables
				// are copied back into Core afterwards for that reason.
				_logic.Core.LoadEmployeesInfoBasedOnTheLastMovs(usedSchedules, exceptionExits, _logic.Core.DateToday,
					ref employeesIn, 
					ref late, 
					ref latout, 
					ref lb, 
					ref fault, 
					ref vac, 
					ref abc,
					ref eh,
					ref oth);

				// Each loop removes its own names from the categories that come after it. For
				// example, a name in both employeesIn and fault is removed from fault here. The
				// late list is not cleared by the in, on-break or extra-hours passes, so a name
				// can stay in late alongside one of those.
				foreach (string item in employeesIn)
				{
					if (latout.Contains(item))
					{
						latout.Remove(item);
					}
					if (lb.Contains(item))
					{
						lb.Remove(item);
					}
					if (fault.Contains(item))
					{
						fault.Remove(item);
					}
					if (vac.Contains(item))
					{
						vac.Remove(item);
					}
					if (abc.Contains(item))
					{
						abc.Remove(item);
					}
					if (eh.Contains(item))
					{
						eh.Remove(item);
					}
					if (oth.Contains(item))
					{
						oth.Remove(item);
					}
				}
				foreach (string item in lb)
				{
					if (latout.Contains(item))
					{
						latout.Remove(item);
					}
					if (fault.Contains(item))
					{
						fault.Remove(item);
					}
					if (vac.Contains(item))
					{
						vac.Remove(item);
					}
					if (abc.Contains(item))
					{
						abc.Remove(item);
					}
					if (eh.Contains(item))
					{
						eh.Remove(item);
					}
					if (oth.Contains(item))
					{
						oth.Remove(item);
					}
				}
                foreach (string item in eh)
                {
					if (latout.Contains(item))
					{
						latout.Remove(item);
					}
					if (fault.Contains(item))
					{
						fault.Remove(item);
					}
					if (vac.Contains(item))
					{
						vac.Remove(item);
					}
					if (abc.Contains(item))
					{
						abc.Remove(item);
					}
					if (oth.Contains(item))
					{
						oth.Remove(item);
					}
				}
                // From the vacation pass on, late is also cleared. A name in both vac and late
                // therefore ends up only in vac.
                foreach (string item in vac)
                {
					if (late.Contains(item))
					{
						late.Remove(item);
					}
					if (latout.Contains(item))
					{
						latout.Remove(item);
					}
					if (fault.Contains(item))
					{
						fault.Remove(item);
					}
					if (abc.Contains(item))
					{
						abc.Remove(item);
					}
					if (oth.Contains(item))
					{
						oth.Remove(item);
					}
				}
                foreach (string item in abc)
                {
					if (late.Contains(item))
					{
						late.Remove(item);
					}
					if (latout.Contains(item))
					{
						latout.Remove(item);
					}
					if (fault.Contains(item))
					{
						fault.Remove(item);
					}
					if (oth.Contains(item))
					{
						oth.Remove(item);
					}
				}
                foreach (string item in fault)
                {
					if (late.Contains(item))
					{
						late.Remove(item);
					}
					if (latout.Contains(item))
					{
						latout.Remove(item);
					}
					if (oth.Contains(item))
					{
						oth.Remove(item);
					}
				}
                foreach (string item in late)
                {
					if (latout.Contains(item))
					{
						latout.Remove(item);
					}
					if (oth.Contains(item))
					{
						oth.Remove(item);
					}
				}
				// Others comes last, so it ends up holding only names that appear in no other
				// category.
				foreach (string item in latout)
				{
					if (oth.Contains(item))
					{
						oth.Remove(item);
					}
				}

				_logic.Core.EmployeesIN = employeesIn;
				_logic.Core.EmployeesLATE = late;
				_logic.Core.EmployeesLATEOUT = latout;
				_logic.Core.EmployeesONBREAK = lb;
				_logic.Core.EmployeesFAULTS = fault;
				_logic.Core.EmployeesVACANCIES = vac;
				_logic.Core.EmployeesABCENSES = abc;
				_logic.Core.EmployeesEXTRAHOURS = eh;
				_logic.Core.EmployeesOthers = oth;

				string nextEventType = string.Empty;

				// The category lists are passed in a fixed order, and nextEventType is passed as
				// the empty string set above.
				_logic.Core.addStatisticsToDB(
					_logic.Core.EmployeesIN,
					_logic.Core.EmployeesLATE,
					_logic.Core.EmployeesLATEOUT, 
					_logic.Core.EmployeesFAULTS,
					_logic.Core.EmployeesONBREAK, 
					_logic.Core.EmployeesVACANCIES, 
					_logic.Core.EmployeesABCENSES, 
					_logic.Core.EmployeesEXTRAHOURS, 
					nextEventType,
					_logic.Core.EmployeesOthers);
			}
			catch (Exception ex)
			{
				Shared.Log.Error((_logic.UseCloud ? _logic.ClientId : "") + " Error calc statistics: " + ex.Message, ex);
			}
            finally
            {
				Shared.Log.Info((_logic.UseCloud ? _logic.ClientId : "") + " Finish Recalc statistics " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
		}

		/// <summary>
		/// Appends the operations of each schedule in the day to the shared Operations list,
		/// skipping schedules whose Operations is null. The list is never cleared here. Entries
		/// before today are removed only by calcStatistics after its sort.
		/// </summary>
		public void AddNewOperations(DaysInformation newDay)
		{
			for (int x = 0; x < newDay.CoreSchedules.Count; x++)
			{
				CoreSchedules today = (CoreSchedules)newDay.CoreSchedules[x];
				if (today.Operations != null)
				{
					Operations.AddRange(today.Operations);
				}
			}
		}
	}
}
