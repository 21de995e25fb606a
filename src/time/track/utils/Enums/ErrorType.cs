/*
 * Numbered error codes, each with an explicit value from None = 0 to 16, so reordering members
 * leaves their values unchanged. None is also what an unset field of this type holds.
 */
namespace time.track.utils.Enums
{
    public enum ErrorType
    {
        None = 0,
        InvalidLicence = 1,
        GenericError = 2,
        TimeBetweenMovs = 3,
        SaveToDatabase = 4,
        DuplicatedMovement = 5,
        EmployeeNotFound = 6,
        NotAllowPortalMovement = 7,
        InvalidCoordinates = 8,
        InvalidZoneSchedule = 9,
        ZoneNotFound = 10,
        NeedToBeInZoneForMovimentsBeAccepted = 11,
        TaskNotInZone = 12,
        TaskNotFound = 13,
        OfflineMovementNotAllowed = 14,
        UserNotFound = 15,
        NotAllowMobileMovement = 16
    }
}
