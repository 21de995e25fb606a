/*
 * Wraps an EmployeeDto for an approval list. Most properties read and write straight through to
 * the DTO, while PhotoUrl and DepartmentName are stored on the view model.
 */
using System;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    public class ApproveEmployeesViewModel : IHasEmployeeDisplayInfo
    {
        public EmployeeDto Employee { get; set; } = new EmployeeDto();
        public string ActiveDirName
        {
            get => Employee.ActiveDirName;
            set => Employee.ActiveDirName = value;
        }
        public int TypeOfApproval
        {
            get => Employee.TypeOfApproval;
            set => Employee.TypeOfApproval = value;
        }
        public Guid IdEmployee
        {
            get => Employee.IdEmployees;
            set => Employee.IdEmployees = value;
        }
        /// <summary>
        /// Number and Name write into the wrapped EmployeeDto, so when EmployeeInfoMerger fills
        /// them it also changes that DTO.
        /// </summary>
        public int Number
        {
            get => Employee.Number;
            set => Employee.Number = value;
        }
        public string Name
        {
            get => Employee.Name;
            set => Employee.Name = value;
        }

        public string PhotoUrl { get; set; } = string.Empty;
        public string DepartmentName { get; set; } = string.Empty;

    }


}
