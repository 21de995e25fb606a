/*
 * Wraps an HourPackageResumeDto for approval screens. It passes the DTO's fields through and adds
 * a text form of each total. The formatted properties treat Total and TotalManual as minutes and
 * render them as hours and minutes.
 */
using System;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    public class PackageHoursApproveViewModel : IHasEmployeeDisplayInfo
    {

        /// <summary>
        /// Has no default. The pass-through and formatted properties need it assigned first.
        /// </summary>
        public HourPackageResumeDto HourPackageResume { get; set; }
        public Guid IdEmployee
        {
            get => HourPackageResume.IdEmployee;
            set => HourPackageResume.IdEmployee = value;
        }
        public Guid IdHoursPackageResume
        {
            get => HourPackageResume.IdHoursPackageResume;
            set => HourPackageResume.IdHoursPackageResume = value;
        }
        public Guid IdTypeHourPackageReal
        {
            get => HourPackageResume.IdTypeHourPackageReal;
            set => HourPackageResume.IdTypeHourPackageReal = value;
        }

        public float Total
        {
            get => HourPackageResume.Total;
            set => HourPackageResume.Total = value;
        }
        public float TotalManual
        {
            get => HourPackageResume.TotalManual;
            set => HourPackageResume.TotalManual = value;
        }

        /// <summary>
        /// The cast truncates toward zero, then the value is split into hours and minutes. For
        /// example, Total 125.7 becomes 125 and prints "02:05", and -90.5 becomes -90 and prints
        /// "-01:30". D2 only sets a minimum width, so 6000 prints "100:00". A value of -0.5
        /// truncates to 0 and prints "00:00" with no sign.
        /// </summary>
        public string TotalFormatted
        {
            get
            {
                int totalMinutes = (int)Total;

                var sign = totalMinutes < 0 ? "-" : "";
                var absMinutes = Math.Abs(totalMinutes);

                var hours = absMinutes / 60;
                var minutes = absMinutes % 60;

                return $"{sign}{hours:D2}:{minutes:D2}";
            }
        }

        /// <summary>
        /// Follows the same steps as TotalFormatted, applied to TotalManual.
        /// </summary>
        public string TotalManualFormatted
        {
            get
            {
                int totalMinutes = (int)TotalManual;

                var sign = totalMinutes < 0 ? "-" : "";
                var absMinutes = Math.Abs(totalMinutes);

                var hours = absMinutes / 60;
                var minutes = absMinutes % 60;

                return $"{sign}{hours:D2}:{minutes:D2}";
            }
        }

        public DateTime Date
        {
            get => HourPackageResume.Date;
            set => HourPackageResume.Date = value;
        }
        public bool Approved
        {
            get => HourPackageResume.Approved;
            set => HourPackageResume.Approved = value;
        }
        public string NotesByEmployee
        {
            get => HourPackageResume.NotesByEmployee;
            set => HourPackageResume.NotesByEmployee = value;
        }
        /// <summary>
        /// Filled by EmployeeInfoMerger and kept apart from the DTO.
        /// </summary>
        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;
        public string PhotoUrl { get; set; } = string.Empty;
        public string DepartmentName { get; set; } = string.Empty;
    }

}
