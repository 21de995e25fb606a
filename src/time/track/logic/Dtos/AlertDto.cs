/*
 * A record for the Alerts table. It holds the schedule (Date, Time, DaysToRepeat, Repeat,
 * DayOfMonth, OneTimePerMonth), the recipients (employees, superior, specific addresses, by e-mail
 * or SMS) and the subject and body templates for employees and superiors.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Alerts")]
    public class AlertDto
    {
        [Key]
        public Guid IdAlerts { get; set; } = Guid.NewGuid();
        /// <summary>
        /// Active is an int, not a bool, so it can hold more than two states. Repeat is an int as
        /// well.
        /// </summary>
        public int Active { get; set; }
        public bool AssociateWithNewEmployees { get; set; }
        public DateTime Date { get; set; }
        public int DayOfMonth { get; set; }
        /// <summary>
        /// All string settings start as empty strings rather than null. This includes the recipient
        /// lists, templates, Time and Properties.
        /// </summary>
        public string DaysToRepeat { get; set; } = string.Empty;
        public string EmployeesBodyTemplate { get; set; } = string.Empty;
        public string EmployeesSubjectTemplate { get; set; } = string.Empty;
        /// <summary>
        /// IdAlertType is a Guid, the same type as AlertsTypeDto's key IdAlertsType.
        /// </summary>
        public Guid IdAlertType { get; set; }
        /// <summary>
        /// IsNew is NotMapped, so a mapper that honours that attribute keeps it in memory only and
        /// never writes it to a column.
        /// </summary>
        [NotMapped]
        public bool IsNew { get; set; }
        public bool MergeEmailsIntoOne { get; set; }
        public string Name { get; set; } = string.Empty;
        public bool OneTimePerMonth { get; set; }
        public bool OnlySendIfEmployeeHasFingerPrint { get; set; }
        public bool OnlySendOnScheduledTime { get; set; }
        public string Properties { get; set; } = string.Empty;
        public int Repeat { get; set; }
        public bool SendToEmployees { get; set; }
        public bool SendToEmployeesSMS { get; set; }
        public string SendToSpecificEmail { get; set; } = string.Empty;
        public string SendToSpecificSMS { get; set; } = string.Empty;
        public bool SendToSuperior { get; set; }
        public bool SendToSuperiorSMS { get; set; }
        public string SuperiorBodyTemplate { get; set; } = string.Empty;
        public string SuperiorSubjectTemplate { get; set; } = string.Empty;
        public string Time { get; set; } = string.Empty;
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
