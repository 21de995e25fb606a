/*
 * Builds view models by wrapping DTOs, with one Create and one CreateMany overload per DTO type.
 * The compiler picks the overload from the argument's static type. Each CreateMany passes the
 * Create method group to Select, which binds to the Create for that element type.
 */
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    /// <summary>
    /// Stateless. No Create checks for null, so a null DTO gives a view model whose pass-through
    /// properties throw until a DTO is set.
    /// </summary>
    public static class ViewModelFactory
    {
        // MovementsViewModel
        public static MovementsViewModel Create(MovementDto dto)
        {
            return new MovementsViewModel { Movement = dto };
        }

        public static List<MovementsViewModel> CreateMany(IEnumerable<MovementDto> dtos)
        {
            // Each CreateMany builds a new List at once. An empty sequence gives an empty list,
            // and a null one makes Select throw ArgumentNullException.
            return dtos.Select(Create).ToList();
        }

        // MaterialRequestViewModel
        public static MaterialRequestViewModel Create(MaterialRequestDto dto)
        {
            return new MaterialRequestViewModel { MaterialRequest = dto };
        }

        public static List<MaterialRequestViewModel> CreateMany(IEnumerable<MaterialRequestDto> dtos)
        {
            return dtos.Select(Create).ToList();
        }

        // ExpenseViewModel
        public static ExpenseViewModel Create(ExpenseDto dto)
        {
            return new ExpenseViewModel { Expense = dto };
        }

        public static List<ExpenseViewModel> CreateMany(IEnumerable<ExpenseDto> dtos)
        {
            return dtos.Select(Create).ToList();
        }

        // PackageHoursApproveViewModel
        public static PackageHoursApproveViewModel Create(HourPackageResumeDto dto)
        {
            return new PackageHoursApproveViewModel { HourPackageResume = dto };
        }

        public static List<PackageHoursApproveViewModel> CreateMany(IEnumerable<HourPackageResumeDto> dtos)
        {
            return dtos.Select(Create).ToList();
        }

        // UserListViewModel
        public static UserListViewModel Create(UserWithRoleDto dto)
        {
            // Splits the combined DTO into its user and role parts. A null dto throws
            // NullReferenceException here.
            return new UserListViewModel 
            { 
                User = dto.User,
                Role = dto.Role
            };
        }

        public static List<UserListViewModel> CreateMany(IEnumerable<UserWithRoleDto> dtos)
        {
            return dtos.Select(Create).ToList();
        }
        // ApproveEmployeesViewModel
        public static ApproveEmployeesViewModel Create(EmployeeDto dto)
        {
            // Replaces the default EmployeeDto that ApproveEmployeesViewModel creates, so the
            // pass-through properties act on dto.
            return new ApproveEmployeesViewModel { Employee = dto };
        }

        public static List<ApproveEmployeesViewModel> CreateMany(IEnumerable<EmployeeDto> dtos)
        {
            return dtos.Select(Create).ToList();
        }

        // ApproveEmployeesDataChangedViewModel
        public static ApproveEmployeesDataChangedViewModel Create(EmployeeDataChangedDto dto)
        {
            // Replaces the view model's default EmployeeDataChangedDto, so its read-only getters
            // reflect dto.
            return new ApproveEmployeesDataChangedViewModel { EmployeeDataChanged = dto };
        }

        public static List<ApproveEmployeesDataChangedViewModel> CreateMany(IEnumerable<EmployeeDataChangedDto> dtos)
        {
            return dtos.Select(Create).ToList();
        }
    }

}
