/*
 * Builds the effective settings of one employee in EmployeeParametersDto, the one object the other
 * members fill, replace or save. GetEmployeeParameters starts a fresh object, copies matching
 * global values, then overlays the employee's own rows. LoadParameters swaps in a ready object
 * instead, and SaveEmployeeParameters writes every property of the current object back as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// The parameters in force for one employee: the global parameters of the same name, replaced
    /// by the employee's own EmployeesParameters rows when the employee has differentParameters set.
    /// Rows are named as the settings with a lower-case first letter (e.g. "minExtraHoursToExport").
    /// </summary>
    public class EmployeeParameters
    {
        private readonly Logic _logic;

        public EmployeeParameterSettings EmployeeParametersDto { get; set; } = new EmployeeParameterSettings();

        public EmployeeParameters(Logic logic)
        {
            _logic = logic;
        }

        public void GetEmployeeParameters(EmployeeDto employee)
        {
            EmployeeParametersDto = new EmployeeParameterSettings();
            object global = _logic.Parameters.ParametersDto;
            // A global value is copied only when a property of the same name has exactly the same
            // type; others keep their type's default, as do all settings when the global object is
            // null.
            foreach (PropertyInfo property in typeof(EmployeeParameterSettings).GetProperties())
            {
                PropertyInfo globalProperty = global?.GetType().GetProperty(property.Name);
                if (globalProperty != null && globalProperty.PropertyType == property.PropertyType)
                    property.SetValue(EmployeeParametersDto, globalProperty.GetValue(global));
            }

            // Only a DifferentParameters value of exactly 1 brings in the employee's rows; a null
            // employee gets the global values alone.
            if (employee == null || employee.DifferentParameters != 1)
                return;

            // If a name appears more than once, the last row wins.
            foreach (EmployeeParameterDto row in _logic.Database.GetEmployeeParameterListDto(employee.IdEmployees))
            {
                // IgnoreCase lets the stored name "minExtraHoursToExport" find
                // MinExtraHoursToExport; names with no matching property are skipped.
                PropertyInfo property = typeof(EmployeeParameterSettings).GetProperty(row.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                    continue;
                try
                {
                    // Bools go through SharedUtils.GetBool with false passed as the fallback;
                    // other types are converted in the invariant culture. A value that throws is
                    // logged and leaves the global value in place.
                    property.SetValue(EmployeeParametersDto, property.PropertyType == typeof(bool)
                        ? SharedUtils.GetBool(row.Value, false)
                        : Convert.ChangeType(row.Value, property.PropertyType, CultureInfo.InvariantCulture));
                }
                catch (Exception ex)
                {
                    utils.Shared.Log.Error("Employee parameter " + row.Name + " has an invalid value: " + row.Value, ex);
                }
            }
        }

        public void LoadParameters(EmployeeParameterSettings employeeParametersDto)
        {
            // Keeps the given object itself, so later changes made to it show here too.
            EmployeeParametersDto = employeeParametersDto;
        }

        public void SaveEmployeeParameters(EmployeeDto employee)
        {
            // Every property is written, even those equal to the global value; each name gets a
            // lower-case first letter, so MinExtraHoursToExport is saved as minExtraHoursToExport.
            var entries = typeof(EmployeeParameterSettings).GetProperties()
                .Select(p => new KeyValuePair<string, string>(char.ToLowerInvariant(p.Name[0]) + p.Name.Substring(1), ToText(p.GetValue(EmployeeParametersDto))))
                .ToList();
            _logic.Database.UpsertEmployeeParameters(employee.IdEmployees, entries);
        }

        private static string ToText(object value)
        {
            // Dates are written in a fixed invariant pattern, so the invariant-culture conversion
            // on load can read them back.
            if (value is DateTime date)
                return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
