/*
 * Flattens one expense request with its employee, department and type names, requested and
 * approved amounts, approval level and approvals text, status, payment data and display fields for
 * a view.
 */
using System;

namespace time.track.logic.Dtos
{
    public class ExpenseWithApprovalsDto
    {
        //não alterar a seguinte para que não seja mapeada, usado na view da solicitação
        public bool isSelected;

        //ids
        public Guid IdExpenses { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid IdExpenseTypes { get; set; }

        //propriedades
        public int EmployeeNumber { get; set; }
        public string EmployeeName { get; set; } = string.Empty;
        public string DepartmentName { get; set; } = string.Empty;
        public string ExpenseType { get; set; } = string.Empty;
        /// <summary>
        /// RequestedValue and ApprovedValue are decimal, so money amounts keep exact base-10 cents
        /// without binary rounding.
        /// </summary>
        public decimal RequestedValue { get; set; }
        public decimal ApprovedValue { get; set; }
        public string Description { get; set; } = string.Empty;
        public int ApprovalLevel { get; set; }
        public string Approvals { get; set; } = string.Empty;
        public int Status { get; set; }
        public bool Paid { get; set; }
        public DateTime? ExpectedPaymentDate { get; set; }
        public DateTime RequestDate { get; set; }
        /// <summary>
        /// BgColour, ImgSrc and PhotoUri have no defaults and stay null until set.
        /// </summary>
        public string BgColour { get; set; }
        public string ImgSrc { get; set; }
        public Uri PhotoUri { get; set; }
    }
}
