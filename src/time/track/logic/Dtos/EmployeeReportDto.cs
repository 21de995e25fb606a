/*
 * One flat report row: an employee's ids, number, name and RhEmployeeNumber together with its
 * department's name.
 */
using System;

namespace time.track.logic.Dtos
{
    public class EmployeeReportDto
    {
        public Guid IdEmployees { get; set; }
        public Guid IdDepartment { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public string RhEmployeeNumber { get; set; }
        public string DepartmentName { get; set; }
    }
}
