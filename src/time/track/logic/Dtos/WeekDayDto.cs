/*
 * Weekday lookup with ids 1 to 7 running from Sunday (Domingo) to Saturday, plus a variant that
 * appends a holiday entry.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    public class WeekDayDto
    {
        /// <summary>
        /// Builds a fresh seven-entry list per call. DayOfWeek counts Sunday as 0, so adding 1
        /// gives the Id; for example, Wednesday (3) maps to 4.
        /// </summary>
        public static List<WeekDayDto> GetData() =>
            new()
            {
                    new WeekDayDto
                    {
                            Id = 1,
                            Name = "Domingo"
                    },
                    new WeekDayDto
                    {
                            Id = 2,
                            Name = "Segunda-feira"
                    },
                    new WeekDayDto
                    {
                            Id = 3,
                            Name = "Terça-feira"
                    },
                    new WeekDayDto
                    {
                            Id = 4,
                            Name = "Quarta-feira"
                    },
                    new WeekDayDto
                    {
                            Id = 5,
                            Name = "Quinta-feira"
                    },
                    new WeekDayDto
                    {
                            Id = 6,
                            Name = "Sexta-feira"
                    },
                    new WeekDayDto
                    {
                            Id = 7,
                            Name = "Sábado"
                    }
            };

        /// <summary>
        /// Appends Id 8 to its own copy from GetData, giving eight entries, without changing what
        /// GetData returns later.
        /// </summary>
        public static List<WeekDayDto> GetDataWithHoliday()
        {
            var x = GetData();
            x.Add(new WeekDayDto
            {
                Id = 8,
                Name = "Feriado"
            });

            return x;
        }

        /// <summary>
        /// The key defaults to 1, which is the Sunday entry.
        /// </summary>
        [Key] public int Id { get; set; } = 1;

        public string Name { get; set; } = string.Empty;
    }
}
