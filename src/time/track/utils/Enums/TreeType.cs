/*
 * Kinds of tree, numbered 0 to 11 implicitly, so inserting a member anywhere but the end shifts
 * every later value.
 */
namespace time.track.utils.Enums
{
    public enum TreeType
    {
        Departments = 0,
        DepartmentsEmployees,
        CostCenters,
        CostCentersTasks,
        WarningsEmployees,
        SectorsMovements,
        CanteenPlatesType,
        CanteenPlates,
        SectorsAddMovements,
        DepartmentsEmployeesAll,
        DepartmentsEmployeesOfTheDepartment,
        TaskManagement
    }
}
