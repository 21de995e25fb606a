/*
 * Copies number, name, photo and department name from EmployeeAggregateDto records onto view
 * models whose employee id matches.
 */
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    public static class EmployeeInfoMerger
    {
        public static void MergeEmployeeDisplayInfo<T>(
        IEnumerable<T> targets,
        IEnumerable<EmployeeAggregateDto> aggregates) where T : IHasEmployeeDisplayInfo
        {
            // A null targets or aggregates sequence leaves everything unchanged.
            if (targets == null || aggregates == null) return;

            // Keys the aggregates by employee id. ToDictionary throws ArgumentException if two
            // aggregates share an id.
            var lookup = aggregates.ToDictionary(a => a.Employee.IdEmployees);

            foreach (var target in targets)
            {
                // Targets with no matching aggregate keep their current values.
                if (lookup.TryGetValue(target.IdEmployee, out var info))
                {
                    target.Number = info.Employee.Number;
                    target.Name = info.Employee.Name;
                    target.PhotoUrl = info.Employee.PhotoUrl;
                    // A missing department gives an empty string.
                    target.DepartmentName = info.Department?.Name ?? string.Empty;
                }
            }
        }
    }

}
