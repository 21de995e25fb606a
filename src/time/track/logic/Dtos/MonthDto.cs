/*
 * Month lookup that pairs month numbers 1 to 12 with their Portuguese names as a fixed list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    public class MonthDto
    {
        /// <summary>
        /// Each call returns a newly built list of twelve entries in calendar order, so changes to
        /// one result never reach another call.
        /// </summary>
        public static List<MonthDto> GetData() =>
            new()
            {
                    new MonthDto
                    {
                            // Numbers follow DateTime.Month, which is also 1-based, so a March
                            // date with Month 3 matches the entry named Março with no offset.
                            Month = 1,
                            Name = "Janeiro"
                    },
                    new MonthDto
                    {
                            Month = 2,
                            Name = "Fevereiro"
                    },
                    new MonthDto
                    {
                            Month = 3,
                            Name = "Março"
                    },
                    new MonthDto
                    {
                            Month = 4,
                            Name = "Abril"
                    },
                    new MonthDto
                    {
                            Month = 5,
                            Name = "Maio"
                    },
                    new MonthDto
                    {
                            Month = 6,
                            Name = "Junho"
                    },
                    new MonthDto
                    {
                            Month = 7,
                            Name = "Julho"
                    },
                    new MonthDto
                    {
                            Month = 8,
                            Name = "Agosto"
                    },
                    new MonthDto
                    {
                            Month = 9,
                            Name = "Setembro"
                    },
                    new MonthDto
                    {
                            Month = 10,
                            Name = "Outubro"
                    },
                    new MonthDto
                    {
                            Month = 11,
                            Name = "Novembro"
                    },
                    new MonthDto
                    {
                            Month = 12,
                            Name = "Dezembro"
                    }
            };

        /// <summary>
        /// Marked as the key; a new instance defaults to 1, which is the January entry in GetData.
        /// </summary>
        [Key] public int Month { get; set; } = 1;

        public string Name { get; set; } = string.Empty;
    }
}
