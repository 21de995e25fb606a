using System;
using System.Collections.Generic;
using Xunit;

namespace TimeTrack.Tests
{
    /// <summary>
    /// The SharedUtils rules that the data layer's SQL text is built on: dates as
    /// 'yyyy-MM-dd HH:mm:ss', GUID lists as the body of an IN (...), and the bounds of a day.
    /// </summary>
    public class SharedUtilsTests
    {
        // Date to SQL text

        [Fact]
        public void DateTimeToStringWritesTheSqlDateFormat()
        {
            var date = new DateTime(2024, 3, 5, 7, 8, 9, 999);

            Assert.Equal("2024-03-05 07:08:09", date.DateTimeToString());
            Assert.Equal("2024-03-05", SharedUtils.DateTimeToString(date, "yyyy-MM-dd"));
            Assert.Equal("2024-03-05", SharedUtils.DateTimeToStringOnlyDate(date));
        }

        [Fact]
        public void DateTimeToStringMovesYearsBefore1900To2000()
        {
            // An unset DateTime (year 1) would be out of range for SQL Server's datetime.
            Assert.Equal("2000-01-01 00:00:00", default(DateTime).DateTimeToString());
            Assert.Equal("2000-02-29 23:59:59", new DateTime(1896, 2, 29, 23, 59, 59).DateTimeToString());
            Assert.Equal("1900-01-01 00:00:00", new DateTime(1900, 1, 1).DateTimeToString());
        }

        // GUID lists to an SQL IN list

        [Fact]
        public void ListGuidToStringSqlQuotesEachGuidInOrder()
        {
            var first = new Guid("5c9d8f0e-1a2b-4c3d-8e4f-a0b1c2d3e4f5");
            var second = new Guid("00000000-0000-0000-0000-000000000001");

            string list = new List<Guid> { first, second, first }.ListGuidToStringSql();

            Assert.Equal("'5c9d8f0e-1a2b-4c3d-8e4f-a0b1c2d3e4f5','00000000-0000-0000-0000-000000000001','5c9d8f0e-1a2b-4c3d-8e4f-a0b1c2d3e4f5'", list);
        }

        [Fact]
        public void ListGuidToStringSqlOfAnEmptyListIsEmpty()
        {
            Assert.Equal(string.Empty, new List<Guid>().ListGuidToStringSql());
        }

        // Day start and end

        [Fact]
        public void GetEndDayIsTheLastSecondOfTheSameDay()
        {
            Assert.Equal(new DateTime(2024, 2, 29, 23, 59, 59), new DateTime(2024, 2, 29, 0, 0, 0).GetEndDay());
            Assert.Equal(new DateTime(2024, 12, 31, 23, 59, 59), new DateTime(2024, 12, 31, 23, 59, 59, 500).GetEndDay());
            Assert.Equal(SharedUtils.GetMinimunDateEndDay(), SharedUtils.GetMinimunDate().GetEndDay());
            Assert.Equal("2024-02-29 23:59:59", new DateTime(2024, 2, 29, 12, 0, 0).GetEndDay().DateTimeToString());
        }

        [Fact]
        public void DateTimeNowToStringWithoutHoursIsTheStartOfToday()
        {
            DateTime before = DateTime.Now;
            string start = SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", true);
            DateTime after = DateTime.Now;

            Assert.EndsWith(" 00:00:00", start);
            Assert.Contains(start, new[] { before.Date.DateTimeToString(), after.Date.DateTimeToString() });
        }
    }
}
