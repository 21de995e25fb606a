/*
 * Wraps one EmployeeDataChangedDto for an approval list. It exposes the DTO's fields read-only,
 * except IdEmployee, and adds display fields that EmployeeInfoMerger fills in.
 */
using System;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    public class ApproveEmployeesDataChangedViewModel : IHasEmployeeDisplayInfo
    {

        /// <summary>
        /// Defaults to a new DTO, so the pass-through getters work before a real DTO is assigned.
        /// </summary>
        public EmployeeDataChangedDto EmployeeDataChanged { get; set; } = new EmployeeDataChangedDto();

        public Guid IdEmployeesDataChanged { get => EmployeeDataChanged.IdEmployeesDataChanged; }
        public string NameType { get => EmployeeDataChanged.Name; }

        public string OldValue { get => EmployeeDataChanged.OldValue; }
        public string Value { get => EmployeeDataChanged.Value; }
        public Guid IdEmployee
        {
            get => EmployeeDataChanged.IdEmployees;
            set => EmployeeDataChanged.IdEmployees = value;
        }

        /// <summary>
        /// These four values are stored on the view model itself, not on the DTO.
        /// </summary>
        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;
        public string PhotoUrl { get; set; } = string.Empty;
        public string DepartmentName { get; set; } = string.Empty;

    }
}
