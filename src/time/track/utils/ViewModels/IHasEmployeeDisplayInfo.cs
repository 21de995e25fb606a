/*
 * Contract for view models that carry an employee's id, number, name, photo URL and department
 * name for display.
 */
using System;

namespace time.track.utils.ViewModels
{
    public interface IHasEmployeeDisplayInfo
    {
        Guid IdEmployee { get; set; }
        int Number { get; set; }
        string Name { get; set; }
        string PhotoUrl { get; set; }
        string DepartmentName { get; set; }
    }
}
