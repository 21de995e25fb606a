namespace time.track.logic.Dtos
{
    /// <summary>
    /// An employee contract shown together with the contract it refers to.
    /// </summary>
    public class EmployeeContractAggregateDto
    {
        // Custom Dtos passados via View
        public EmployeeContractDto EmployeeContract { get; set; }
        public ContractDto Contract { get; set; }
    }
}
