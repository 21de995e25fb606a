/*
 * Exercises DataLayer.DataLayer directly against the Database fixture, with one test per area:
 * employees, movements, locked days, absences, vacations, work resumes, exceptions and tracking
 * requests. Each test first makes a fresh employee, through the long AddOrUpdateEmployee call that
 * the helpers wrap, so tests do not read each other's rows. Most data is written through DataLayer
 * or DataLayerDtos and then read back through DataLayer queries, comparing ids and columns in the
 * returned DataTables. Writes that report failure as "-1" are checked for that before the reads.
 */
using System;
using System.Data;
using System.Linq;
using DataLayer;
using time.track.logic;
using time.track.logic.Dtos;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// DataLayer.DataLayer (Logic.DbMethods) on the Database fixture, built as Logic builds it:
    /// one test per area a job rests on.
    /// </summary>
    [Collection("Database")]
    public class DataLayerTests
    {
        /// <summary>
        /// Shared by all tests for employee numbers, drawn from 100000 up to int.MaxValue - 1.
        /// </summary>
        private static readonly Random random = new Random();
        /// <summary>
        /// Built on the fixture's connection string, so it writes to the same database the injected
        /// DataLayerDtos reads.
        /// </summary>
        private readonly global::DataLayer.DataLayer dl = new global::DataLayer.DataLayer("", "", DatabaseFixture.ConnectionString, false);
        private readonly DataLayerDtos dtos;

        public DataLayerTests(DatabaseFixture fixture)
        {
            dtos = fixture.Database;
        }

        /// <summary>A new employee as the CSV Minimal import adds it (idEmployee "", newemployee true).</summary>
        private string AddEmployee(int number, string name, string idEmployee = "", bool newEmployee = true, string insuranceCompany = "")
        {
            // The call returns the employee id, or "-1" when it fails, as the callers check. With
            // an empty idEmployee and newEmployee true it adds a row. Passing an existing id and
            // false updates that row instead, as the first test does. The fixed values here are
            // what that test reads back, for example "RH" plus the number as rhEmployeeNumber,
            // "C1" as companyNumber and typeOfApproval 2.
            return dl.AddOrUpdateEmployee(number, name, 0, 0, new DateTime(1980, 5, 17), "623e6c22-5f51-469d-851e-818b95d5bf33",
                "-1", "-1", default(DateTime), "34e64f4f-07a3-4723-a660-27a1eef32f0d", "-1", "45eebe60-f844-40e1-92d5-c1cc1527b450", new DateTime(2020, 1, 6), "56a231af-85fe-4511-aca6-8a823a0ee22a",
                string.Empty, string.Empty, string.Empty, "34e64f4f-07a3-4723-a660-27a1eef32f0d", "45eebe60-f844-40e1-92d5-c1cc1527b450",
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "0", "Imagem_default.svg", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                true, string.Empty, idEmployee, newEmployee, "88ef540a-3a00-4187-9cd8-89bd5877e692", "-1", "b556dbb3-1c92-41e6-a8b6-3b2ae5a4bc5c",
                "Full-Time", "dev", 1, "", "RH" + number, string.Empty, 1, 0, "0", "", 0, 4, 0,
                string.Empty, 0, "1", 0, "", "", "", "34e64f4f-07a3-4723-a660-27a1eef32f0d", false, new DateTime(1900, 1, 1), "", "", false, false, 0, 0, 2, false, false, "", true, true, "C1",
                "623e6c22-5f51-469d-851e-818b95d5bf32", "", "", "", insuranceCompany, "", new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), new DateTime(2100, 12, 31), new DateTime(2100, 12, 31),
                false, false, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                "", true, false, true, "", true, true);
        }

        private string NewEmployee()
        {
            // The name carries a new Guid, so every call makes a distinct employee.
            string id = AddEmployee(random.Next(100000, int.MaxValue), "E " + Guid.NewGuid());
            Assert.NotEqual("-1", id);
            return id;
        }

        [Fact]
        public void Employee_AddedByAnImport_ThenReadAndUpdated()
        {
            int number = random.Next(100000, int.MaxValue);
            // The insurance company is passed in so the later update can be seen to change it.
            string id = AddEmployee(number, "Ana " + number, insuranceCompany: "Fidelidade");
            Assert.NotEqual("-1", id);

            // Single proves the id matches exactly one employee row.
            DataRow row = dl.getEmployee(id).Rows.Cast<DataRow>().Single();
            Assert.Equal(number, Convert.ToInt32(row["number"]));
            Assert.Equal("Ana " + number, row["name"]);
            Assert.Equal("RH" + number, row["rhEmployeeNumber"]);
            // The profile id comes back as the same string that AddOrUpdateEmployee was given.
            Assert.Equal("88ef540a-3a00-4187-9cd8-89bd5877e692", row["idProfile"].ToString());
            Assert.Equal(2, Convert.ToInt32(row["typeOfApproval"]));
            Assert.Equal("C1", row["companyNumber"]);
            Assert.Equal("Fidelidade", row["insuranceCompany"]);
            Assert.True(Convert.ToBoolean(row["isPensioner"]));
            Assert.True(Convert.ToBoolean(row["fixedCostCenter"]));
            // The lookup by number must lead back to the same id, which relies on the random
            // number not being taken already.
            Assert.Equal(id, dl.GetEmployeeFromNumber(number).Rows[0]["idEmployees"].ToString());

            // The update returns the id it was given, and the row then shows the new name and
            // insurance company.
            Assert.Equal(id, AddEmployee(number, "Ana Maria " + number, id, false, "Tranquilidade"));
            row = dl.getEmployee(id).Rows[0];
            Assert.Equal("Ana Maria " + number, row["name"]);
            Assert.Equal("Tranquilidade", row["insuranceCompany"]);
        }

        [Fact]
        public void Movement_Added_IsListedInItsIntervalOnly()
        {
            string idEmployee = NewEmployee();
            var date = new DateTime(2024, 3, 4, 8, 57, 0);
            // The call returns the new movement id, with "-1" meaning failure.
            string idMovement = dl.addMoviment(date, idEmployee, "", "", "", Oids.idUsers.ToString(), "", "", "", "", true, true);
            Assert.NotEqual("-1", idMovement);

            // The interval runs from midnight to 23:59:59 of the same day, so the 08:57 movement
            // falls inside it.
            DataTable inDay = dl.GetLastEmployeeMovimentsFrominterval(idEmployee, date.Date, date.Date.AddDays(1).AddSeconds(-1), true);
            Assert.Equal(idMovement, inDay.Rows.Cast<DataRow>().Single()["idMoviments"].ToString());
            Assert.Equal(date, Convert.ToDateTime(inDay.Rows[0]["date"]));
            // The next day's interval must find nothing, which shows the query respects the
            // interval's bounds.
            Assert.Empty(dl.GetLastEmployeeMovimentsFrominterval(idEmployee, date.Date.AddDays(1), date.Date.AddDays(2), true).Rows.Cast<DataRow>());
        }

        [Fact]
        public void Day_Locked_IsCheckedLockedThatDayOnly()
        {
            string idEmployee = NewEmployee();
            var day = new DateTime(2024, 3, 5);
            // The resume spans the whole day, from 00:00:00 to 23:59:59.
            var workResume = new WorkResumeDto { IdEmployee = Guid.Parse(idEmployee), Date = day, StartOfDay = day, EndOfDay = day.AddDays(1).AddSeconds(-1) };
            Assert.True(dtos.AddWorkResumeDto(workResume));
            // While the resume is open, a time inside the day does not count as locked.
            Assert.False(dl.CheckIfDayIsLocked(idEmployee, day.AddHours(10)));

            // Closing the resume is what makes 10:00 of that day read as locked. Midnight of the
            // next day still reads as open.
            dl.changeWorkResumeClosedState(workResume.IdWorkResume.ToString(), true);
            Assert.True(dl.CheckIfDayIsLocked(idEmployee, day.AddHours(10)));
            Assert.False(dl.CheckIfDayIsLocked(idEmployee, day.AddDays(1)));
            // The employee-facing check stays false even though the day is closed.
            Assert.False(dl.CheckIfDayIsLockedToEmployees(idEmployee, day));
        }

        [Fact]
        public void AbsenceAndVacation_Added_AreReadForThePeriod()
        {
            string idEmployee = NewEmployee();
            // A two-hour absence, from 09:00 to 11:00 on 2 April, with the fault reason.
            var absence = new AbsenceDto { IdEmployees = Guid.Parse(idEmployee), Reason = Oids.idReasonsFault, DateOfProccess = DateTime.Now, StartDate = new DateTime(2024, 4, 2, 9, 0, 0), EndDate = new DateTime(2024, 4, 2, 11, 0, 0), Hours = 2, Comments = "" };
            Assert.True(dtos.AddAbsenceDto(absence));
            string idVacation = "";
            // The call returns 0 on success and passes the new vacation's id out through
            // idVacation.
            Assert.Equal(0, dl.addEmployeeVacations(idEmployee, new DateTime(2024, 4, 8), new DateTime(2024, 4, 12), 5, "Páscoa", true, "", ref idVacation));

            // The April window holds the absence and the May window below does not.
            DataTable absences = dl.GetEmployeeAbsencesFromDate(idEmployee, new DateTime(2024, 4, 1), new DateTime(2024, 4, 30), new DateTime(2024, 4, 1), false, false, true);
            DataRow read = absences.Rows.Cast<DataRow>().Single();
            Assert.Equal(absence.IdAbsences.ToString(), read["idAbsences"].ToString());
            Assert.Equal(Oids.idReasonsFault.ToString(), read["idReason"].ToString());
            Assert.Equal(2, Convert.ToInt32(read["hours"]));
            Assert.Empty(dl.GetEmployeeAbsencesFromDate(idEmployee, new DateTime(2024, 5, 1), new DateTime(2024, 5, 31), new DateTime(2024, 5, 1), false, false, true).Rows.Cast<DataRow>());
            // An end given as a date (the month page's) covers that day, as the other callers' last second does; Absenteeism reads discountFromExpectedHours.
            Assert.False(Convert.ToBoolean(dl.GetEmployeeAbsencesFromDate(idEmployee, new DateTime(2024, 4, 1), new DateTime(2024, 4, 2), new DateTime(2024, 4, 1), false, false, true).Rows.Cast<DataRow>().Single()["discountFromExpectedHours"]));

            // The 8 to 12 April vacation is found for the whole of April, with its 5 days.
            DataRow vacation = dl.getEmployeeVacationsByPeriod(idEmployee, new DateTime(2024, 4, 1), new DateTime(2024, 4, 30)).Rows.Cast<DataRow>().Single();
            Assert.Equal(idVacation, vacation["idVacations"].ToString());
            Assert.Equal(5, Convert.ToDouble(vacation["numberDays"]));
            // A save since the date that leaves the vacation untouched finds it to delete; one that touches it does not.
            Assert.Single(dl.GetEmployeeAllVacationsYearByUpdatedAt(idEmployee, 2024, DateTime.Now.AddSeconds(1)).Rows.Cast<DataRow>());
            // After its updatedAt is set to the present, a date one second earlier no longer finds
            // it. A later date found it before the update, so the query lists vacations updated
            // before the given date.
            dl.updateVacationsUpdatedAt(idVacation);
            Assert.Empty(dl.GetEmployeeAllVacationsYearByUpdatedAt(idEmployee, 2024, DateTime.Now.AddSeconds(-1)).Rows.Cast<DataRow>());
            // 10 April falls inside 8 to 12 April and 15 April falls outside it.
            Assert.Equal(idVacation, dl.GetEmployeeVacationFromDate(idEmployee, new DateTime(2024, 4, 10)).Rows[0]["idVacations"].ToString());
            Assert.Empty(dl.GetEmployeeVacationFromDate(idEmployee, new DateTime(2024, 4, 15)).Rows.Cast<DataRow>());
        }

        [Fact]
        public void Vacation_OverTheWholePeriod_IsReadForADayInsideIt()
        {
            string idEmployee = NewEmployee();
            var employees = new System.Collections.Generic.List<Guid> { Guid.Parse(idEmployee) };
            string idVacation = "", idPending = "";
            // The period ends at 23:59 on its last day and is approved. The May one below is saved
            // with the approval flag false.
            Assert.Equal(0, dl.addEmployeeVacations(idEmployee, new DateTime(2024, 4, 8), new DateTime(2024, 4, 12, 23, 59, 0), 5, "Páscoa", true, "", ref idVacation));
            Assert.Equal(0, dl.addEmployeeVacations(idEmployee, new DateTime(2024, 5, 6), new DateTime(2024, 5, 10, 23, 59, 0), 5, "", false, "", ref idPending));

            // A day in the middle of each period: the approved one is the day's vacation, the other waits for approval.
            var day = new DateTime(2024, 4, 10);
            // The window is the full day of 10 April. The approved list finds only the April
            // vacation and the not-approved list finds only the May one.
            Assert.Equal(idVacation, dtos.GetVacationListDto(employees, day, day.AddDays(1).AddSeconds(-1)).Single().IdVacations.ToString());
            day = new DateTime(2024, 5, 8);
            Assert.Equal(idPending, dtos.GetVacationListDtoNotApproved(employees, day, day.AddDays(1).AddSeconds(-1)).Single().IdVacations.ToString());
        }

        [Fact]
        public void AbsencesToRemove_AreTheSystemFaultsWithoutComments()
        {
            string idEmployee = NewEmployee();
            var day = new DateTime(2024, 6, 3);
            var fault = new AbsenceDto { IdEmployees = Guid.Parse(idEmployee), Reason = Oids.idReasonsFault, StartDate = day.AddHours(9), EndDate = day.AddHours(10), Comments = "" };
            var commented = new AbsenceDto { IdEmployees = Guid.Parse(idEmployee), Reason = Oids.idReasonsLate, StartDate = day.AddHours(10), EndDate = day.AddHours(11), Comments = "doctor" };
            // A fresh Guid gives a reason unlike both fault and late.
            var other = new AbsenceDto { IdEmployees = Guid.Parse(idEmployee), Reason = Guid.NewGuid(), StartDate = day.AddHours(14), EndDate = day.AddHours(15), Comments = "" };
            Assert.True(dtos.AddAbsenceDto(fault) && dtos.AddAbsenceDto(commented) && dtos.AddAbsenceDto(other));

            // Only the uncommented fault row comes back. The commented late row and the row with
            // the other reason are left out.
            DataTable toRemove = dl.GetEmployeeAbsencesToRemove(idEmployee, day, day.AddDays(1).AddSeconds(-1), day, false);
            Assert.Equal(new[] { fault.IdAbsences.ToString() }, toRemove.Rows.Cast<DataRow>().Select(r => r["idAbsences"].ToString()));
        }

        [Fact]
        public void WorkResume_ReadBack_WithTheFiltersItsCallersPass()
        {
            string idEmployee = NewEmployee();
            var day = new DateTime(2024, 7, 1);
            var plain = new WorkResumeDto { IdEmployee = Guid.Parse(idEmployee), IdSchedule = Oids.idSchedules, Date = day, StartOfDay = day, EndOfDay = day.AddDays(1).AddSeconds(-1), EfectiveWorkHours = day.AddHours(8) };
            var extra = new WorkResumeDto { IdEmployee = Guid.Parse(idEmployee), Date = day.AddDays(1), ExtraHours = day.AddHours(2), ExtraHoursAproved = true, Closed = true };
            var fault = new WorkResumeDto { IdEmployee = Guid.Parse(idEmployee), Date = day.AddDays(2), ExtraHours = day.AddHours(1), Fault = true };
            var exceptions = new WorkResumeDto { IdEmployee = Guid.Parse(idEmployee), Date = day.AddDays(3), HasExceptions = 1 };
            Assert.True(dtos.AddWorkResumeDto(plain) && dtos.AddWorkResumeDto(extra) && dtos.AddWorkResumeDto(fault) && dtos.AddWorkResumeDto(exceptions));
            DateTime end = day.AddDays(7);
            // Turns a result into its idWorkResume values in row order, so the assertions also
            // check the order.
            Func<DataTable, Guid[]> ids = dt => dt.Rows.Cast<DataRow>().Select(r => Guid.Parse(r["idWorkResume"].ToString())).ToArray();

            // With every flag false, all four resumes come back in date order.
            DataTable all = dl.GetWorkResume(day, end, idEmployee, "", false, false, false, false, false, false);
            Assert.Equal(new[] { plain.IdWorkResume, extra.IdWorkResume, fault.IdWorkResume, exceptions.IdWorkResume }, ids(all));
            Assert.Equal(idEmployee, all.Rows[0]["idEmployees"].ToString());
            Assert.Equal(8, Convert.ToDateTime(all.Rows[0]["efectiveWorkHours"]).Hour);
            // The row carries the name of the schedule given by Oids.idSchedules, which comes from
            // the schedule table and not from the resume.
            Assert.Equal("Horário geral", all.Rows[0]["schedule"]);
            Assert.Equal(Oids.idSchedules.ToString(), all.Rows[0]["idSchedules"].ToString());

            // The fourth flag keeps only the resumes that have extra hours, extra and fault.
            Assert.Equal(new[] { extra.IdWorkResume, fault.IdWorkResume }, ids(dl.GetWorkResume(day, end, idEmployee, "", false, false, false, true, false, false)));
            // Adding the third flag leaves only extra, the one resume with its extra hours
            // approved.
            Assert.Equal(new[] { extra.IdWorkResume }, ids(dl.GetWorkResume(day, end, idEmployee, "", false, false, true, true, false, false)));
            // Here the employee is given as a quoted id list instead of a single id. The last flag
            // keeps only extra, which is both closed and approved.
            Assert.Equal(new[] { extra.IdWorkResume }, ids(dl.GetWorkResume(day, end, "", "'" + idEmployee + "'", false, false, false, false, false, true)));
            // The named flags keep the fault resume and the one with exceptions.
            Assert.Equal(new[] { fault.IdWorkResume, exceptions.IdWorkResume }, ids(dl.GetWorkResume(day, end, "", "'" + idEmployee + "'", onlyFailsDays: true, showFaults: true)));
        }

        [Fact]
        public void Exception_OfOddClockings_FoundTwiceForADay_IsListedOnceAsShowExceptionsReadsIt()
        {
            string idEmployee = NewEmployee();
            var day = new DateTime(2024, 8, 5);
            const string oddClockings = "24c92363-f52f-44f1-b8c0-c10a09961cd8";
            // The same exception is added twice for the same day, employee, type and comment.
            dl.addException(day, idEmployee, "", oddClockings, 1, "odd");
            dl.addException(day, idEmployee, "", oddClockings, 1, "odd");

            // The query must collapse the two into one row, with day, month and year in their own
            // columns: 5, 8 and 2024.
            DataRow row = dl.GetEmployeeExceptionFromDateInterval(idEmployee, day, day.AddDays(1)).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { 5, 8, 2024, oddClockings, idEmployee, "odd" }, new[] { row["day"], row["month"], row["year"], row["exceptionType"].ToString(), row["idEmployee"].ToString(), row["comments"] });
        }

        [Fact]
        public void OlderVacations_OfAResumeMadeUnapproved_WaitForApprovalWithTheEmployeesName()
        {
            string idEmployee = NewEmployee();
            // The resume is saved with its last flag false, so its older vacations show as waiting
            // for approval.
            dl.AddVacationsResume(idEmployee, 2024, 22, 0, 3, "", "", false);
            DataRow row = dl.GetOlderVacationsToApprove(idEmployee, 2024).Rows.Cast<DataRow>().Single();
            // The row carries the employee's name, read back through getEmployee for comparison.
            Assert.Equal(dl.getEmployee(idEmployee).Rows[0]["name"], row["name"]);
            Assert.Equal(idEmployee, row["idEmployees"].ToString());
        }

        [Fact]
        public void TrackingRequest_FoundByTheDateOfItsMovement_OrByTheDateItWasMade()
        {
            string idEmployee = NewEmployee();
            var clocked = new DateTime(2024, 9, 2, 8, 0, 0);
            string idMovement = dl.addMoviment(clocked, idEmployee, "", "", "", Oids.idUsers.ToString(), "", "", "", "", false, true);
            // The request is made now for a movement clocked on 2 September 2024, so the two dates
            // differ.
            string idRequest = dl.addTrackingRequests("moviments", idMovement, idEmployee, DateTime.Now, idEmployee);
            // Finds the requests of one employee for a one-day window, matched either on the
            // movement's date (byOccurrence true) or on the request's own date.
            Func<bool, DateTime, string[]> found = (byOccurrence, day) => dl.getTrackingRequestsCompleteByEmployeeAndDate("'" + idEmployee + "'", day, day.AddDays(1), byOccurrence).Rows.Cast<DataRow>().Select(r => r["idTrackingRequests"].ToString()).ToArray();

            // On the clocking day, only the match by occurrence finds the request. By its own date
            // it is found on the day the request was made.
            Assert.Equal(new[] { idRequest }, found(true, clocked.Date));
            Assert.Empty(found(false, clocked.Date));
            Assert.Equal(new[] { idRequest }, found(false, DateTime.Today));
        }
    }
}
