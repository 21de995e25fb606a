/*
 * Defines one scale service row for the ScalesServices table, holding identity, parent and
 * department links, employee quantity limits, time limits, a validity range, client and service
 * text fields, and hours per working day. Its key, Id_ScalesServices, is the value that ScaleDto
 * and ScaleServiceScheduleDto carry under the same name.
 */
using time.track.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
	[TableName("ScalesServices")]
	public class ScaleServiceDto
	{
		[Key]
		public Guid Id_ScalesServices { get; set; } = Guid.NewGuid();
		/// <summary>
		/// IdFather and IdDepartment both start as new random Guids, not Guid.Empty, so they point
		/// at no existing row until a caller assigns them.
		/// </summary>
		public Guid IdFather { get; set; } = Guid.NewGuid();
		public String Name { get; set; } = string.Empty;
		public String Description { get; set; } = string.Empty;
		/// <summary>
		/// Both time limits default to 12, while Unitary, MinEmpQuant, MaxEmpQuant and
		/// ServicePeriod default to 0.
		/// </summary>
		public int SwitchTimeLimit { get; set; } = 12;
		public int PreferenceTimeLimit { get; set; } = 12;
		public int Unitary { get; set; } = 0;
		public int MinEmpQuant { get; set; } = 0;
		public int MaxEmpQuant { get; set; } = 0;
		/// <summary>
		/// Code and XmlRules default to a single space and Abbreviation to an underscore, so none
		/// of them is an empty string on a new instance.
		/// </summary>
		public String Code { get; set; } = " ";
		public String Abbreviation { get; set; } = "_";
		public String XmlRules { get; set; } = " ";
		public Guid IdDepartment { get; set; } = Guid.NewGuid();
		public int ServicePeriod { get; set; } = 0;
		public String OtherText { get; set; } = string.Empty;
		/// <summary>
		/// The parsed defaults put StartDate at 1900-01-01 and EndDate one day later, at
		/// 1900-01-02.
		/// </summary>
		public DateTime StartDate { get; set; } = DateTime.Parse("1900-01-01");
		public DateTime EndDate { get; set; } = DateTime.Parse("1900-01-02");
		public String ClientName { get; set; } = string.Empty;
		public String ClientPhone { get; set; } = string.Empty;
		public String ClientMail { get; set; } = string.Empty;
		public String ServType { get; set; } = string.Empty;
		public String FinanceData { get; set; } = string.Empty;
		public String ContactPerson { get; set; } = string.Empty;
		public String InspPeriod { get; set; } = string.Empty;
		public String ServiceLocal { get; set; } = string.Empty;
		public String ServiceResp { get; set; } = string.Empty;
		public String CharacterizationPhysicalSpace { get; set; } = string.Empty;
		public String DeliverReport { get; set; } = string.Empty;
		public String ReportFrequency { get; set; } = string.Empty;
		public int NumberOfHoursPerWorkingDay { get; set; } = 8;
		public String Observations { get; set; } = string.Empty;
		public DateTime? CreatedAt { get; set; } = DateTime.Now;
		public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
	}
}
