/*
 * Projects employees, employee aggregates, visitors and groups into one three-column row shape, so
 * the same grid can list any of them. Each mapper runs eagerly through ToList and replaces a null
 * Name with an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace time.track.logic.Dtos
{
    public sealed class GridRowDto
    {
        public Guid Id { get; set; } = Guid.Empty;
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";

        /// <summary>
        /// Number is rendered as text with ToString; for visitors, whose Number is an int, 42
        /// becomes "42".
        /// </summary>
        public static List<GridRowDto> MapEmployees(
        IEnumerable<EmployeeDto> source) => source.Select(x => new GridRowDto
        {
            Id = x.IdEmployees,
            Code = x.Number.ToString(),
            Name = x.Name ?? ""
        }).ToList();

        public static List<GridRowDto> MapEmployeesAggregate(
            IEnumerable<EmployeeAggregateDto> source) => source.Select(x => new GridRowDto
            {
                Id = x.IdEmployees,
                Code = x.Number.ToString(),
                Name = x.Name ?? ""
            }).ToList();

        public static List<GridRowDto> MapVisitors(
             IEnumerable<VisitorDto> source) => source.Select(x => new GridRowDto
             {
                 Id = x.IdVisitors,
                 Code = x.Number.ToString(),
                 Name = x.Name ?? ""
             }).ToList();

        /// <summary>
        /// Groups supply their own Code instead of a number, and a null Code becomes an empty
        /// string.
        /// </summary>
        public static List<GridRowDto> MapGroups(
             IEnumerable<GroupDto> source) => source.Select(x => new GridRowDto
             {
                 Id = x.IdGroups,
                 Code = x.Code ?? "",
                 Name = x.Name ?? ""
             }).ToList();
    }
}
