/*
 * Wraps a MovementDto so a movement can be listed with the employee's number, name, photo and
 * department beside its own fields. Movement fields read and write through to the DTO, and the
 * display fields belong to the view model.
 */
using System;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    public class MovementsViewModel : IHasEmployeeDisplayInfo
    {

        /// <summary>
        /// Must be set before any pass-through property is used, since it has no default.
        /// </summary>
        public MovementDto Movement { get; set; }

        public Guid IdEmployee
        {
            get => Movement.IdEmployee;
            set => Movement.IdEmployee = value;
        }
        public DateTime Date
        {
            get => Movement.Date;
            set => Movement.Date = value;
        }
        public Guid Device
        {
            get => Movement.Device;
            set => Movement.Device = value;
        }
        public Guid IdUser
        {
            get => Movement.IdUser;
            set => Movement.IdUser = value;
        }
        public Guid MovimentType
        {
            get => Movement.MovimentType;
            set => Movement.MovimentType = value;
        }
        public Guid IdMovimentsDirection
        {
            get => Movement.IdMovimentsDirection;
            set => Movement.IdMovimentsDirection = value;
        }
        public string Justification
        {
            get => Movement.Justification;
            set => Movement.Justification = value;
        }
        /// <summary>
        /// Filled by EmployeeInfoMerger from the aggregate whose employee id equals IdEmployee.
        /// </summary>
        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;
        public string PhotoUrl { get; set; } = string.Empty;
        public string DepartmentName { get; set; } = string.Empty;
    }

}
