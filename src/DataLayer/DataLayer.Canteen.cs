using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    /// <summary>
    /// The canteen: menus (their booking rules), plate types (a tree), plates, the plates of a menu on
    /// a day (CanteenMenuPlates, by submenu number) and the employees' bookings of those plates.
    /// The pages key every table by a column named id.
    /// </summary>
    public partial class DataLayer
    {
        /// <summary>A menu plate with its day, plate, plate type and the menu's booking rules.</summary>
        private const string CanteenMenuPlatesSelect = @"SELECT cmp.idCanteenMenuPlates AS id, cmp.idCanteenMenu, cmp.idCanteenPlates, cmp.date, cmp.submenuNumber,
                cp.name AS plate, cpt.idCanteenPlatesType, cpt.name AS plateType, cm.name AS menu, cm.onlyOnePlateType, cm.allowSelectIndividualPlates, cm.startTime, cm.endTime,
                cm.reservationsNeedToBeInWeekBefore, cm.dayOfWeekUntilAllowReservation, cm.minNumberDaysToMakeReservation, cm.minNumberOfDaysToCancel
                FROM CanteenMenuPlates cmp
                INNER JOIN CanteenMenu cm ON cm.idCanteenMenu = cmp.idCanteenMenu
                INNER JOIN CanteenPlates cp ON cp.idCanteenPlates = cmp.idCanteenPlates
                LEFT JOIN CanteenPlatesType cpt ON cpt.idCanteenPlatesType = cp.idCanteenPlatesType
                WHERE cmp.deletedAt IS NULL AND cmp.idCanteenMenu = @IdMenu AND cmp.date BETWEEN @Start AND @End ";

        /// <summary>
        /// The last moment a booking for the day can be made or cancelled: with weekBefore, the week
        /// day untilWeekDay (1 Sunday … 7 Saturday) of the week before the day's week, else minDays
        /// before the day; at the menu's start time.
        /// </summary>
        private static DateTime CanteenDeadline(DateTime date, bool weekBefore, int untilWeekDay, int minDays, DateTime startTime)
        {
            DateTime day = weekBefore
                ? date.Date.AddDays(-(int)date.DayOfWeek - 7 + (untilWeekDay - 1))
                : date.Date.AddDays(-minDays);
            return day.Add(startTime.TimeOfDay);
        }

        /// <summary>0 on success, -1 on failure.</summary>
        public int AddCanteenMenu(string name, bool onlyOnePlateType, bool allowSelectIndividualPlates, DateTime startDate, DateTime endDate, bool reservationsNeedToBeInWeekBefore, int dayOfWeekUntilAllowReservation, int minNumberDaysToMakeReservation, int minNumberOfDaysToCancel)
        {
            return ZeroOrFail(Execute(@"INSERT INTO CanteenMenu (idCanteenMenu, name, onlyOnePlateType, allowSelectIndividualPlates, startTime, endTime, reservationsNeedToBeInWeekBefore,
                dayOfWeekUntilAllowReservation, minNumberDaysToMakeReservation, minNumberOfDaysToCancel, createdAt)
                VALUES (@Id, @Name, @OnlyOne, @Individual, @Start, @End, @WeekBefore, @UntilWeekDay, @MinDaysMake, @MinDaysCancel, @Now)",
                new { Id = Guid.NewGuid(), Name = name, OnlyOne = onlyOnePlateType, Individual = allowSelectIndividualPlates, Start = startDate, End = endDate, WeekBefore = reservationsNeedToBeInWeekBefore, UntilWeekDay = dayOfWeekUntilAllowReservation, MinDaysMake = minNumberDaysToMakeReservation, MinDaysCancel = minNumberOfDaysToCancel, Now = DateTime.Now }));
        }

        /// <summary>Puts the plates in the menu's submenu submenuNumber on the day.</summary>
        public void AddCanteenMenuPlates(string idCanteenMenu, List<string> plates, DateTime selectedDay, int submenuNumber)
        {
            foreach (string idPlate in plates)
                Execute("INSERT INTO CanteenMenuPlates (idCanteenMenuPlates, idCanteenMenu, idCanteenPlates, date, submenuNumber, createdAt) VALUES (@Id, @IdMenu, @IdPlate, @Date, @Submenu, @Now)",
                    new { Id = Guid.NewGuid(), IdMenu = G(idCanteenMenu), IdPlate = G(idPlate), Date = selectedDay.Date, Submenu = submenuNumber, Now = DateTime.Now });
        }

        /// <summary>A plate of the plate type; 0 on success, -1 on failure.</summary>
        public int AddCanteenPlates(string idCanteenPlatesType, string name)
        {
            return ZeroOrFail(Execute("INSERT INTO CanteenPlates (idCanteenPlates, idCanteenPlatesType, name, createdAt) VALUES (@Id, @IdType, @Name, @Now)",
                new { Id = Guid.NewGuid(), IdType = GOrNull(idCanteenPlatesType), Name = name, Now = DateTime.Now }));
        }

        /// <summary>A plate type under idFather; 0 on success, -1 on failure.</summary>
        public int AddCanteenPlatesType(string idFather, string name)
        {
            return ZeroOrFail(Execute("INSERT INTO CanteenPlatesType (idCanteenPlatesType, idFather, name, createdAt) VALUES (@Id, @IdFather, @Name, @Now)",
                new { Id = Guid.NewGuid(), IdFather = GOrNull(idFather), Name = name, Now = DateTime.Now }));
        }

        /// <summary>Rows deleted, -1 on failure.</summary>
        public int DeleteCanteenMenu(string id)
        {
            return Execute("UPDATE CanteenMenu SET deletedAt = @Now WHERE idCanteenMenu = @Id", new { Now = DateTime.Now, Id = G(id) });
        }

        /// <summary>Deletes the menu plates (one id or a list); rows deleted, -1 on failure.</summary>
        public int DeleteCanteenMenuPlates(string idsCanteenMenuPlates)
        {
            return Execute("UPDATE CanteenMenuPlates SET deletedAt = @Now WHERE deletedAt IS NULL AND idCanteenMenuPlates IN (" + InList(idsCanteenMenuPlates) + ")", new { Now = DateTime.Now });
        }

        /// <summary>Cancels a booking of the day; -2 when the menu's cancel deadline has passed, -1 on failure.</summary>
        public int DeleteCanteenMenuReservations(string idCanteenMenuReservations, DateTime date, bool reservationsNeedToBeInWeekBefore, int dayOfWeekUntilAllowReservation, int minNumberOfDaysToCancel, DateTime startTime)
        {
            if (DateTime.Now > CanteenDeadline(date, reservationsNeedToBeInWeekBefore, dayOfWeekUntilAllowReservation, minNumberOfDaysToCancel, startTime))
                return -2;
            return Execute("UPDATE CanteenMenuReservations SET deletedAt = @Now WHERE idCanteenMenuReservations = @Id", new { Now = DateTime.Now, Id = G(idCanteenMenuReservations) });
        }

        /// <summary>Rows deleted, -1 on failure.</summary>
        public int DeleteCanteenPlates(string id)
        {
            return Execute("UPDATE CanteenPlates SET deletedAt = @Now WHERE idCanteenPlates = @Id", new { Now = DateTime.Now, Id = G(id) });
        }

        /// <summary>Rows deleted, -1 on failure.</summary>
        public int DeleteCanteenPlatesType(string id)
        {
            return Execute("UPDATE CanteenPlatesType SET deletedAt = @Now WHERE idCanteenPlatesType = @Id", new { Now = DateTime.Now, Id = G(id) });
        }

        /// <summary>0 on success, -1 on failure.</summary>
        public int EditCanteenMenu(string id, string name, bool onlyOnePlateType, bool allowSelectIndividualPlates, DateTime startDate, DateTime endDate, bool reservationsNeedToBeInWeekBefore, int dayOfWeekUntilAllowReservation, int minNumberDaysToMakeReservation, int minNumberOfDaysToCancel)
        {
            return ZeroOrFail(Execute(@"UPDATE CanteenMenu SET name = @Name, onlyOnePlateType = @OnlyOne, allowSelectIndividualPlates = @Individual, startTime = @Start, endTime = @End,
                reservationsNeedToBeInWeekBefore = @WeekBefore, dayOfWeekUntilAllowReservation = @UntilWeekDay, minNumberDaysToMakeReservation = @MinDaysMake,
                minNumberOfDaysToCancel = @MinDaysCancel, updatedAt = @Now WHERE idCanteenMenu = @Id",
                new { Name = name, OnlyOne = onlyOnePlateType, Individual = allowSelectIndividualPlates, Start = startDate, End = endDate, WeekBefore = reservationsNeedToBeInWeekBefore, UntilWeekDay = dayOfWeekUntilAllowReservation, MinDaysMake = minNumberDaysToMakeReservation, MinDaysCancel = minNumberOfDaysToCancel, Now = DateTime.Now, Id = G(id) }));
        }

        /// <summary>Rows changed, -1 on failure.</summary>
        public int EditCanteenPlates(string id, string idCanteenPlatesType, string name)
        {
            return Execute("UPDATE CanteenPlates SET idCanteenPlatesType = @IdType, name = @Name, updatedAt = @Now WHERE idCanteenPlates = @Id",
                new { IdType = GOrNull(idCanteenPlatesType), Name = name, Now = DateTime.Now, Id = G(id) });
        }

        /// <summary>Rows changed, -1 on failure.</summary>
        public int EditCanteenPlatesType(string id, string idFather, string name)
        {
            return Execute("UPDATE CanteenPlatesType SET idFather = @IdFather, name = @Name, updatedAt = @Now WHERE idCanteenPlatesType = @Id",
                new { IdFather = GOrNull(idFather), Name = name, Now = DateTime.Now, Id = G(id) });
        }

        /// <summary>The menu, or every menu when id is ""; weekDay is left empty for the list to fill.</summary>
        public DataTable GetCanteenMenu(string id)
        {
            string sql = "SELECT idCanteenMenu AS id, CanteenMenu.*, '' AS weekDay FROM CanteenMenu WHERE deletedAt IS NULL";
            if (!string.IsNullOrEmpty(id))
                sql += " AND idCanteenMenu = @Id";
            return GetDataTable(sql + " ORDER BY name", new { Id = G(id) });
        }

        /// <summary>The plates of the menu in the interval (id = the menu plate), by day and submenu.</summary>
        public DataTable GetCanteenMenuPlates(string idCanteenMenu, DateTime startWeek, DateTime stopWeek)
        {
            return GetDataTable(CanteenMenuPlatesSelect + "ORDER BY cmp.date, cmp.submenuNumber, cp.name", new { IdMenu = G(idCanteenMenu), Start = startWeek, End = stopWeek });
        }

        /// <summary>
        /// The plates of the menu in the interval with the menu's booking rules, and the employee's
        /// booking of each (idCanteenMenuReservations, reserved).
        /// </summary>
        public DataTable GetCanteenMenuReservations(string idCanteenMenu, string idEmployee, DateTime startWeek, DateTime stopWeek)
        {
            return GetDataTable(CanteenMenuPlatesSelect.Replace("FROM CanteenMenuPlates cmp",
                ", cmr.idCanteenMenuReservations, CASE WHEN cmr.idCanteenMenuReservations IS NULL THEN 0 ELSE 1 END AS reserved FROM CanteenMenuPlates cmp" +
                " LEFT JOIN CanteenMenuReservations cmr ON cmr.idCanteenMenuPlates = cmp.idCanteenMenuPlates AND cmr.deletedAt IS NULL AND cmr.idEmployees = @IdEmployees") +
                "ORDER BY cmp.date, cmp.submenuNumber, cp.name", new { IdMenu = G(idCanteenMenu), IdEmployees = G(idEmployee), Start = startWeek, End = stopWeek });
        }

        /// <summary>How many of each plate of the menu were booked per day; p4 3 counts only the bookings checked in.</summary>
        public DataTable GetCanteenMenuReservationsPlates(string idmenu, DateTime start, DateTime end, int p4)
        {
            return GetDataTable(@"SELECT cmp.date, cmp.submenuNumber, cpt.name AS plateType, cp.name AS plate, COUNT(cmr.idCanteenMenuReservations) AS total
                FROM CanteenMenuReservations cmr
                INNER JOIN CanteenMenuPlates cmp ON cmp.idCanteenMenuPlates = cmr.idCanteenMenuPlates
                INNER JOIN CanteenPlates cp ON cp.idCanteenPlates = cmp.idCanteenPlates
                LEFT JOIN CanteenPlatesType cpt ON cpt.idCanteenPlatesType = cp.idCanteenPlatesType
                WHERE cmr.deletedAt IS NULL AND cmp.deletedAt IS NULL AND cmp.idCanteenMenu = @IdMenu AND cmp.date BETWEEN @Start AND @End" + (p4 == 3 ? " AND cmr.checkIn = 1" : "") + @"
                GROUP BY cmp.date, cmp.submenuNumber, cpt.name, cp.name ORDER BY cmp.date, cmp.submenuNumber, cp.name",
                new { IdMenu = G(idmenu), Start = start, End = end });
        }

        /// <summary>Plates (id, name, idCanteenPlatesType, plateType): one, those of a plate type, or all.</summary>
        public DataTable GetCanteenPlates(string id = "", string idDep = "")
        {
            string sql = @"SELECT cp.idCanteenPlates AS id, cp.*, cpt.name AS plateType FROM CanteenPlates cp
                LEFT JOIN CanteenPlatesType cpt ON cpt.idCanteenPlatesType = cp.idCanteenPlatesType WHERE cp.deletedAt IS NULL";
            if (!string.IsNullOrEmpty(id))
                sql += " AND cp.idCanteenPlates = @Id";
            DataTable dt = GetDataTable(sql + " ORDER BY cp.name", new { Id = G(id) });
            // idDep: one plate type id, or CanteenPlatesList's list of quoted ids ('a', 'b')
            return string.IsNullOrEmpty(idDep) ? dt : Filter(dt, row => idDep.Contains(row["idCanteenPlatesType"].ToString()) && row["idCanteenPlatesType"].ToString() != "");
        }

        /// <summary>Plate types (id, idFather, name): one, or all when id is "".</summary>
        public DataTable GetCanteenPlatesType(string id = "")
        {
            string sql = "SELECT idCanteenPlatesType AS id, idFather, name FROM CanteenPlatesType WHERE deletedAt IS NULL";
            if (!string.IsNullOrEmpty(id))
                sql += " AND idCanteenPlatesType = @Id";
            return GetDataTable(sql + " ORDER BY name", new { Id = G(id) });
        }

        /// <summary>The bookings of the menu in the interval with the employee and the plate; p4 3 lists only the ones checked in.</summary>
        public DataTable GetListCanteenMenuReservations(string idmenu, DateTime startWeek, DateTime stopWeek, int p4)
        {
            return GetDataTable(@"SELECT cmr.idCanteenMenuReservations AS id, e.number, e.name, cmp.date, cmp.submenuNumber, cpt.name AS plateType, cp.name AS plate, cmr.checkIn, cmr.createdAt AS reservationDate
                FROM CanteenMenuReservations cmr
                INNER JOIN Employees e ON e.idEmployees = cmr.idEmployees
                INNER JOIN CanteenMenuPlates cmp ON cmp.idCanteenMenuPlates = cmr.idCanteenMenuPlates
                INNER JOIN CanteenPlates cp ON cp.idCanteenPlates = cmp.idCanteenPlates
                LEFT JOIN CanteenPlatesType cpt ON cpt.idCanteenPlatesType = cp.idCanteenPlatesType
                WHERE cmr.deletedAt IS NULL AND cmp.deletedAt IS NULL AND cmp.idCanteenMenu = @IdMenu AND cmp.date BETWEEN @Start AND @End" + (p4 == 3 ? " AND cmr.checkIn = 1" : "") + @"
                ORDER BY cmp.date, e.number", new { IdMenu = G(idmenu), Start = startWeek, End = stopWeek });
        }

        /// <summary>
        /// Books the menu plate idCanteenMenuPlates of the day for the employee: -2 past the menu's deadline, -3 when
        /// onlyOnePlateType and a plate of the same type is booked that day, -4 when individual plates
        /// can't be chosen and the day already has a booking; -1 on failure.
        /// </summary>
        public int MakeCanteenMenuReservations(string idEmployee, string idCanteenMenuPlates, DateTime date, bool onlyOnePlateType, bool allowSelectIndividualPlates, bool reservationsNeedToBeInWeekBefore, int dayOfWeekUntilAllowReservation, int minNumberDaysToMakeReservation, DateTime startTime)
        {
            if (DateTime.Now > CanteenDeadline(date, reservationsNeedToBeInWeekBefore, dayOfWeekUntilAllowReservation, minNumberDaysToMakeReservation, startTime))
                return -2;
            DataTable booked = GetDataTable(@"SELECT cp.idCanteenPlatesType
                FROM CanteenMenuReservations cmr
                INNER JOIN CanteenMenuPlates cmp ON cmp.idCanteenMenuPlates = cmr.idCanteenMenuPlates
                INNER JOIN CanteenPlates cp ON cp.idCanteenPlates = cmp.idCanteenPlates
                WHERE cmr.deletedAt IS NULL AND cmr.idEmployees = @IdEmployees AND cmp.date >= @Start AND cmp.date < @End
                AND cmp.idCanteenMenu = (SELECT idCanteenMenu FROM CanteenMenuPlates WHERE idCanteenMenuPlates = @IdMenuPlate)",
                new { IdEmployees = G(idEmployee), Start = date.Date, End = date.Date.AddDays(1), IdMenuPlate = G(idCanteenMenuPlates) });
            if (!allowSelectIndividualPlates && booked.Rows.Count > 0)
                return -4;
            if (onlyOnePlateType && booked.Rows.Count > 0)
            {
                object plateType = Scalar("SELECT cp.idCanteenPlatesType FROM CanteenMenuPlates cmp INNER JOIN CanteenPlates cp ON cp.idCanteenPlates = cmp.idCanteenPlates WHERE cmp.idCanteenMenuPlates = @Id",
                    new { Id = G(idCanteenMenuPlates) });
                foreach (DataRow row in booked.Rows)
                    if (Equals(row["idCanteenPlatesType"] == DBNull.Value ? null : row["idCanteenPlatesType"], plateType))
                        return -3;
            }
            return ZeroOrFail(Execute("INSERT INTO CanteenMenuReservations (idCanteenMenuReservations, idEmployees, idCanteenMenuPlates, date, checkIn, createdAt) VALUES (@Id, @IdEmployees, @IdMenuPlate, @Date, 0, @Now)",
                new { Id = Guid.NewGuid(), IdEmployees = G(idEmployee), IdMenuPlate = G(idCanteenMenuPlates), Date = date.Date, Now = DateTime.Now }));
        }
    }
}
