/*
 * Node kinds held in TreeDto.Type; All is 0 and the others count up from it.
 */
namespace time.track.utils.Enums
{
    public enum TreeChildType
    {
        All = 0,
        Department,
        Employee,
        CostCenter,
        Task,
        Sector,
        CanteenPlateType,
        CanteenPlate,
    }
}
