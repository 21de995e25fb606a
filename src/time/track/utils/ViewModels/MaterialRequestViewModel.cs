/*
 * Wraps a MaterialRequestDto for display. Each request property reads and writes through to the
 * DTO. The four employee display fields are stored on the view model and filled by
 * EmployeeInfoMerger through IHasEmployeeDisplayInfo.
 */
using System;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    public class MaterialRequestViewModel : IHasEmployeeDisplayInfo
    {

        /// <summary>
        /// Has no default value. Every pass-through property throws NullReferenceException until a
        /// DTO is assigned, as ViewModelFactory.Create does.
        /// </summary>
        public MaterialRequestDto MaterialRequest { get; set; }

        public Guid IdEmployee
        {
            get => MaterialRequest.IdEmployees;
            set => MaterialRequest.IdEmployees = value;
        }
        public Guid IdMaterialRequest
        {
            get => MaterialRequest.IdMaterialRequest;
            set => MaterialRequest.IdMaterialRequest = value;
        }
        /// <summary>
        /// Nullable, so a request with no chosen option keeps null here.
        /// </summary>
        public Guid? IdMaterialRequestOptions
        {
            get => MaterialRequest.IdMaterialRequestOptions;
            set => MaterialRequest.IdMaterialRequestOptions = value;
        }
        public int Status
        {
            get => MaterialRequest.Status;
            set => MaterialRequest.Status = value;
        }
        public string Description
        {
            get => MaterialRequest.Description;
            set => MaterialRequest.Description = value;
        }
        public string Size
        {
            get => MaterialRequest.Size; 
            set => MaterialRequest.Size = value; 
        }
        public string Quantity
        {
            get => MaterialRequest.Quantity;
            set => MaterialRequest.Quantity = value; 
        }
        public DateTime? CreatedAt
        {
            get => MaterialRequest.CreatedAt;
            set => MaterialRequest.CreatedAt = value;
        }
        /// <summary>
        /// Setting these four values does not touch MaterialRequest.
        /// </summary>
        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;
        public string PhotoUrl { get; set; } = string.Empty;
        public string DepartmentName { get; set; } = string.Empty;
    }

}
