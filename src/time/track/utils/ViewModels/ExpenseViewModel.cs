/*
 * Wraps an ExpenseDto and adds employee display fields for EmployeeInfoMerger to fill.
 */
using System;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    public class ExpenseViewModel : IHasEmployeeDisplayInfo
    {

        /// <summary>
        /// Has no default, so reading or setting IdEmployee before Expense is assigned throws
        /// NullReferenceException.
        /// </summary>
        public ExpenseDto Expense { get; set; }

        public Guid IdEmployee
        {
            get => Expense.IdEmployees;
            set => Expense.IdEmployees = value;
        }

        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;
        public string PhotoUrl { get; set; } = string.Empty;
        public string DepartmentName { get; set; } = string.Empty;
    }

}
