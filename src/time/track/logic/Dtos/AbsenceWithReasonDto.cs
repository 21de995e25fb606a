/*
 * Pairs one absence row with its reason row for use together.
 */
namespace time.track.logic.Dtos
{
    public class AbsenceWithReasonDto
    {
        public AbsenceDto Absence { get; set; }
        public ReasonDto Reason { get; set; }
    }
}
