/*
 * Holds one employee row as a flat set of auto-properties, most with an initializer, so a newly
 * built instance already has a fresh Guid key and reference Guids taken from Oids. Personal and
 * identifying values live in string properties that hold their stored form. Each of these has a
 * NotMapped companion ending in Decrypt: its getter passes the stored string through
 * CryptorEngine.Decrypt, and its setter overwrites the stored string with CryptorEngine.Encrypt of
 * the new value. The date companions also format the value to text and parse it back, and
 * DependenceNumberDecrypt converts to and from an int. NotMapped keeps the companions, IsConnected
 * and PhotoUrl out of table mapping, so the mapping sees only the stored strings.
 */
using System;
using time.track.Attributes;
namespace time.track.logic.Dtos
{
    [TableName("Employees")]
    public class EmployeeDto
    {
        /// <summary>
        /// Key marks IdEmployees as the primary key. The initializer gives every new instance a
        /// fresh Guid, so code that updates an existing row must copy the stored key in; otherwise
        /// the object carries a different identity.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public Guid IdEmployees { get; set; } = Guid.NewGuid();
		public string Name { get; set; } = string.Empty;
		/// <summary>
		/// DateBirth is a string, not a DateTime, because it holds the encrypted text that
		/// DateBirthDecrypt writes. IdentityTicketDate, JoinDate, PublicFunctionJoinDate, the
		/// insurance dates and ExitDate are strings for the same reason.
		/// </summary>
		public string DateBirth { get; set; } = string.Empty;
		public int Number { get; set; } = 0;
		/// <summary>
		/// Reference Guids such as IdDepartment, IdentityTicketCity, PassportCountry, Nationality
		/// and IdAcademicDegree start with values from Oids, not Guid.Empty. A new employee carries
		/// those values until a caller assigns others.
		/// </summary>
		public Guid IdDepartment { get; set; } = Oids.idDepartment;
		/// <summary>
		/// IdProfile is nullable but starts with an Oids value, so it is null only when a caller or
		/// loader explicitly sets it to null.
		/// </summary>
		public Guid? IdProfile { get; set; } = Oids.idProfile;
		public int Gender { get; set; } = 0;
		public string FiscalNumber { get; set; } = string.Empty;
		public string IdentityTicket { get; set; } = string.Empty;
		public string IdentityTicketDate { get; set; } = string.Empty;
		public Guid IdentityTicketCity { get; set; } = Oids.idCity;
		public string PassportNumber { get; set; } = string.Empty;
		public Guid PassportCountry { get; set; } = Oids.idCountry;
		public string JoinDate { get; set; } = string.Empty;
		public Guid Nationality { get; set; } = Oids.idNationality;
		public System.Guid IdAcademicDegree { get; set; } = Oids.idAcademicDegree;
		public string Address { get; set; } = string.Empty;
		public string PostalCode { get; set; } = string.Empty;
		public string CompanyMobilePhone { get; set; } = string.Empty;
		public Guid City { get; set; } = Oids.idCity;
		public Guid Country { get; set; } = Oids.idCountry;
		public string PersonalHousePhone { get; set; } = string.Empty;
		public string PersonalMobilePhone { get; set; } = string.Empty;
		public string PersonalEmail { get; set; } = string.Empty;
		public string CompanyPhone { get; set; } = string.Empty;
		public string CompanyEmail { get; set; } = string.Empty;
		public string Password { get; set; } = string.Empty;
		public string Photo { get; set; } = string.Empty;
		public string EmergencyName1 { get; set; } = string.Empty;
		public string EmergencyPhone1 { get; set; } = string.Empty;
		public string EmergencyName2 { get; set; } = string.Empty;
		public string EmergencyPhone2 { get; set; } = string.Empty;
		public string BloodType { get; set; } = string.Empty;
		/// <summary>
		/// Enable starts true and OldEmployee starts false. OldEmployee is nullable, so readers
		/// have to handle null as a third state.
		/// </summary>
		public bool Enable { get; set; } = true;
		public bool? OldEmployee{ get; set; } = false;
		public string Notes { get; set; } = string.Empty;
		public string SocialSecurity { get; set; } = string.Empty;
		/// <summary>
		/// WorkType, MinWeekHours, Price and Auxiliar keep textual defaults ("Full-Time", "0", "1",
		/// "-1"). These numeric-looking values are strings, so any numeric use needs parsing.
		/// </summary>
		public string WorkType { get; set; } = "Full-Time";
		public int DevicePrivilege { get; set; } = 0;
		public string DeviceName { get; set; } = string.Empty;
        public string MinWeekHours { get; set; } = "0";
		public int MaritalStatus { get; set; } = 0;
		public int VigilantNumber { get; set; } = 0;
		/// <summary>
		/// Nib, Nib2, Nib3 and Nib4 each have their own Decrypt companion. Only Nib starts with a
		/// non-empty default.
		/// </summary>
		public string Nib { get; set; } = "0000 0000 0000 0000 0000 0";
		public string RhEmployeeNumber { get; set; } = string.Empty;
		/// <summary>
		/// Initials defaults to a single space rather than an empty string.
		/// </summary>
		public string Initials { get; set; } = " ";
        public int TypeID1 { get; set; } = 0;
        public int TypeID2 { get; set; } = 0;
        /// <summary>
        /// DependenceNumber has no initializer, unlike the neighbouring strings. A new instance
        /// holds null here until DependenceNumberDecrypt's setter or a loader writes it.
        /// </summary>
        public string DependenceNumber { get; set; }
        public Guid? Id_ScalesServices { get; set; } = Oids.idScalesServices;
        public int YearVacationDays { get; set; } = 0;
        /// <summary>
        /// Id_Grupo_Profissional is the only Guid property that defaults to null. Every other Guid,
        /// apart from the key, starts from an Oids value.
        /// </summary>
        public Guid? Id_Grupo_Profissional { get; set; } = null;
        public Guid? IdEmployeePreferences { get; set; } = Oids.idEmployeePreferences;
        /// <summary>
        /// IdSuperior starts at Oids.idEmployee, so an employee built without a superior still
        /// carries that Guid rather than null.
        /// </summary>
        public Guid? IdSuperior { get; set; } = Oids.idEmployee;
        public string ActiveDirName { get; set; } = string.Empty;
        /// <summary>
        /// Imported, Showdata, RemoveLunchHour, Deficiency and RemoveLunchHourWithoutMoviments are
        /// nullable ints starting at 0. LunchAllowed, AllowAllZones and similar settings are plain
        /// ints, and AllowAllZones and AllowAllTasks start at 1.
        /// </summary>
        public int? Imported { get; set; } = 0;
        public int? Showdata { get; set; } = 0;
        /// <summary>
        /// RecicleDate is nullable but starts at SharedUtils.GetMinimunDate(), so an unassigned
        /// value is that date, not null.
        /// </summary>
        public DateTime? RecicleDate { get; set; } = SharedUtils.GetMinimunDate();
        public bool? Quadro { get; set; } = true;
        public Guid? WorkCity { get; set; } = Oids.idCity;
        public int HoursPackage { get; set; } = 1;
        public string Nib2 { get; set; } = string.Empty;
        public string Nib3 { get; set; } = string.Empty;
        public string Nib4 { get; set; } = string.Empty;
        public int? RemoveLunchHour { get; set; } = 0;
        public string Desc_Grupo_Profissional { get; set; } = string.Empty;
        /// <summary>
        /// UpdatedAt and DeletedAt have no initializer and start null. Deleted is a separate
        /// nullable flag starting false, and this class does not keep it in step with DeletedAt.
        /// </summary>
        public DateTime? UpdatedAt { get; set; }
		public DateTime? DeletedAt { get; set; }
		public bool? Deleted { get; set; } = false;
		public bool? HasAccess { get; set; } = true;
		public string Price { get; set; } = "1";
        public bool? IgnoreHolidays { get; set; } = false;
        public int? Deficiency{ get; set; } = 0;
        public int? RemoveLunchHourWithoutMoviments { get; set; } = 0;
        public bool GenerateRandomQrcode { get; set;  } = false;
        public string PublicFunctionJoinDate { get; set; } = string.Empty;
        public string ProfessionalSituation { get; set; } = string.Empty;
        public string NumberProfessionalSituation { get; set; } = string.Empty;
        public int TypeOfApproval { get; set; } = 0;
        public int LunchAllowed { get; set; } = 0;
        public int LunchEntryAllowed { get; set; } = 0;
        public int DifferentPackageHoursConfigurations { get; set; } = 0;
        public bool? IgnoreExtraHours { get; set; } = false;
        public bool DifferentTypeExtraHours { get; set; } = false;
        public int? TaskManagementDifferentValue { get; set; } = 0;
        public int? TaskManagementIndexType { get; set; } = 0;
        /// <summary>
        /// TaskManagementIndexValue is a single-precision float, so stored values are rounded. For
        /// example, 0.1F holds roughly 0.100000001.
        /// </summary>
        public float? TaskManagementIndexValue { get; set; } = 0.0F;
        public string PaymentDate { get; set; } = string.Empty;
        public string Auxiliar { get; set; } = "-1";
        public int DifferentParameters { get; set; } = 0;
        public string DeviceNumber { get; set; } = string.Empty;
        public int AllowAllZones { get; set; } = 1;
        public int AllowAllTasks { get; set; } = 1;
        public string CompanyNumber { get; set; } = string.Empty;
        public Guid? IdCostCenter { get; set; } = Oids.idCostCenter;
		public string PharmaceuticalAssociationRegistrationNumber { get; set; } = string.Empty;
        public string PharmaceuticalAssociationProfessionalCard { get; set; } = string.Empty;
        public string InsuranceType { get; set; } = string.Empty;
        public string InsuranceCompany { get; set; } = string.Empty;
        public string InsurancePolicy { get; set; } = string.Empty;
        public string InsuranceStartDate { get; set; } = string.Empty;
        public string InsuranceEndDate { get; set; } = string.Empty;
        public string CompanyName { get; set; } = string.Empty;
        public string ExitDate { get; set; } = string.Empty;
        public bool Dislocated { get; set; } = false;
        public bool IsPensioner { get; set; } = false;
        public bool IsDeceased { get; set; } = false;
        /// <summary>
        /// A1 starts with the result of DateTime.Parse on a fixed literal, evaluated again each
        /// time an instance is constructed.
        /// </summary>
        public DateTime? A1 { get; set; } = DateTime.Parse("2100-01-01");
        /// <summary>
        /// NotMapped keeps IsConnected out of table mapping. It is runtime-only state that starts
        /// false on each new instance until code sets it.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool IsConnected { get; set; } = false;

        public string Measure { get; set; } = string.Empty;
        public string MeasureDescription { get; set; } = string.Empty;
        public string HumanResourcesArea { get; set; } = string.Empty;
        public string HumanResourcesAreaDescription { get; set; } = string.Empty;
        public string HumanResourcesSubarea { get; set; } = string.Empty;
        public string HumanResourcesSubareaDescription { get; set; } = string.Empty;
        public string EmployeeGroup { get; set; } = string.Empty;
        public string EmployeeGroupDescription { get; set; } = string.Empty;
        public string EmployeeSubgroup { get; set; } = string.Empty;
        public string EmployeeSubgroupDescription { get; set; } = string.Empty;
        public string ProcessingArea { get; set; } = string.Empty;
        public string ProcessingAreaDescription { get; set; } = string.Empty;
        public string Position { get; set; } = string.Empty;
        public string PositionDescription { get; set; } = string.Empty;
        public string Profession { get; set; } = string.Empty;
        public string ProfessionDescription { get; set; } = string.Empty;
        public bool AllowAllDocumentsType { get; set; } = true;
        public bool FixedCostCenter { get; set; } = true;
        /// <summary>
        /// CreatedAt takes DateTime.Now, local time, when the instance is constructed. Code copying
        /// an existing employee into a new instance has to carry CreatedAt across, or the copy
        /// shows its own construction time.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        /// <summary>
        /// PhotoUrl is NotMapped and independent of Photo; nothing in this class derives one from
        /// the other.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PhotoUrl { get; set; } = string.Empty;

        //Propiedades que é preciso encriptar/desencriptar
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime DateBirthDecrypt
        {
            // The getter decrypts the stored DateBirth and passes the text to
            // SharedUtils.GetDateTime with false as its second argument.
            get { return SharedUtils.GetDateTime(CryptorEngine.Decrypt(this.DateBirth), false); }
            // The setter formats to "yyyy-MM-dd HH:mm:ss" before encrypting, so fractional seconds
            // and DateTimeKind are not in the stored text. For example, a time of 09:15:42.750 is
            // stored as 09:15:42.
            set { this.DateBirth = CryptorEngine.Encrypt(SharedUtils.DateTimeToString(value, "yyyy-MM-dd HH:mm:ss")); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string FiscalNumberDecrypt
        {
            // This is the plain string pattern used by most companions below. The getter returns
            // CryptorEngine.Decrypt of FiscalNumber, and the setter replaces FiscalNumber with
            // CryptorEngine.Encrypt of the value. Both properties therefore share one backing
            // value, and reading FiscalNumber directly yields the stored form.
            get { return CryptorEngine.Decrypt(this.FiscalNumber); }
            set { this.FiscalNumber = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string IdentityTicketDecrypt
        {
            get { return CryptorEngine.Decrypt(this.IdentityTicket); }
            set { this.IdentityTicket = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime IdentityTicketDateDecrypt
        {
            // IdentityTicketDate goes through the same format-then-encrypt and decrypt-then-parse
            // round trip as DateBirthDecrypt, dropping anything finer than a second.
            get { return SharedUtils.GetDateTime(CryptorEngine.Decrypt(this.IdentityTicketDate), false); }
            set { this.IdentityTicketDate = CryptorEngine.Encrypt(SharedUtils.DateTimeToString(value, "yyyy-MM-dd HH:mm:ss")); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PassportNumberDecrypt
        {
            get { return CryptorEngine.Decrypt(this.PassportNumber); }
            set { this.PassportNumber = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime JoinDateDecrypt
        {
            // JoinDate uses the same date round trip, so a join time set with milliseconds reads
            // back truncated to whole seconds.
            get { return SharedUtils.GetDateTime(CryptorEngine.Decrypt(this.JoinDate), false); }
            set { this.JoinDate = CryptorEngine.Encrypt(SharedUtils.DateTimeToString(value, "yyyy-MM-dd HH:mm:ss")); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string AddressDecrypt
        {
            get { return CryptorEngine.Decrypt(this.Address); }
            set { this.Address = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PostalCodeDecrypt
        {
            get { return CryptorEngine.Decrypt(this.PostalCode); }
            set { this.PostalCode = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string CompanyMobilePhoneDecrypt
        {
            get { return CryptorEngine.Decrypt(this.CompanyMobilePhone); }
            set { this.CompanyMobilePhone = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PersonalHousePhoneDecrypt
        {
            get { return CryptorEngine.Decrypt(this.PersonalHousePhone); }
            set { this.PersonalHousePhone = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PersonalMobilePhoneDecrypt
        {
            get { return CryptorEngine.Decrypt(this.PersonalMobilePhone); }
            set { this.PersonalMobilePhone = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PersonalEmailDecrypt
        {
            get { return CryptorEngine.Decrypt(this.PersonalEmail); }
            set { this.PersonalEmail = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string CompanyPhoneDecrypt
        {
            get { return CryptorEngine.Decrypt(this.CompanyPhone); }
            set { this.CompanyPhone = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string CompanyEmailDecrypt
        {
            get { return CryptorEngine.Decrypt(this.CompanyEmail); }
            set { this.CompanyEmail = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string EmergencyName1Decrypt
        {
            get { return CryptorEngine.Decrypt(this.EmergencyName1); }
            set { this.EmergencyName1 = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string EmergencyPhone1Decrypt
        {
            get { return CryptorEngine.Decrypt(this.EmergencyPhone1); }
            set { this.EmergencyPhone1 = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string EmergencyName2Decrypt
        {
            get { return CryptorEngine.Decrypt(this.EmergencyName2); }
            set { this.EmergencyName2 = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string EmergencyPhone2Decrypt
        {
            get { return CryptorEngine.Decrypt(this.EmergencyPhone2); }
            set { this.EmergencyPhone2 = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string BloodTypeDecrypt
        {
            get { return CryptorEngine.Decrypt(this.BloodType); }
            set { this.BloodType = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string NotesDecrypt
        {
            get { return CryptorEngine.Decrypt(this.Notes); }
            set { this.Notes = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string SocialSecurityDecrypt
        {
            get { return CryptorEngine.Decrypt(this.SocialSecurity); }
            set { this.SocialSecurity = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string NibDecrypt
        {
            // NibDecrypt, Nib2Decrypt, Nib3Decrypt and Nib4Decrypt each wrap only their own
            // backing string, so writing one leaves the others unchanged.
            get { return CryptorEngine.Decrypt(this.Nib); }
            set { this.Nib = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public int DependenceNumberDecrypt
        {
            // The getter decrypts DependenceNumber and converts it with SharedUtils.GetInt,
            // passing 0 as the second argument. The setter encrypts value.ToString(), so setting 3
            // stores the encrypted text of "3".
            get { return SharedUtils.GetInt(CryptorEngine.Decrypt(this.DependenceNumber), 0); }
            set { this.DependenceNumber = CryptorEngine.Encrypt(value.ToString()); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Nib2Decrypt
        {
            get { return CryptorEngine.Decrypt(this.Nib2); }
            set { this.Nib2 = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Nib3Decrypt
        {
            get { return CryptorEngine.Decrypt(this.Nib3); }
            set { this.Nib3 = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string Nib4Decrypt
        {
            get { return CryptorEngine.Decrypt(this.Nib4); }
            set { this.Nib4 = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime PublicFunctionJoinDateDecrypt
        {
            // PublicFunctionJoinDate follows the same date round trip and is stored apart from
            // JoinDate; setting one never changes the other.
            get { return SharedUtils.GetDateTime(CryptorEngine.Decrypt(this.PublicFunctionJoinDate), false); }
            set { this.PublicFunctionJoinDate = CryptorEngine.Encrypt(SharedUtils.DateTimeToString(value, "yyyy-MM-dd HH:mm:ss")); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string ProfessionalSituationDecrypt
        {
            get { return CryptorEngine.Decrypt(this.ProfessionalSituation); }
            set { this.ProfessionalSituation = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string NumberProfessionalSituationDecrypt
        {
            get { return CryptorEngine.Decrypt(this.NumberProfessionalSituation); }
            set { this.NumberProfessionalSituation = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PharmaceuticalAssociationRegistrationNumberDecrypt
        {
            get { return CryptorEngine.Decrypt(this.PharmaceuticalAssociationRegistrationNumber); }
            set { this.PharmaceuticalAssociationRegistrationNumber = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string PharmaceuticalAssociationProfessionalCardDecrypt
        {
            get { return CryptorEngine.Decrypt(this.PharmaceuticalAssociationProfessionalCard); }
            set { this.PharmaceuticalAssociationProfessionalCard = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string InsuranceTypeDecrypt
        {
            get { return CryptorEngine.Decrypt(this.InsuranceType); }
            set { this.InsuranceType = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string InsuranceCompanyDecrypt
        {
            get { return CryptorEngine.Decrypt(this.InsuranceCompany); }
            set { this.InsuranceCompany = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string InsurancePolicyDecrypt
        {
            get { return CryptorEngine.Decrypt(this.InsurancePolicy); }
            set { this.InsurancePolicy = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime InsuranceStartDateDecrypt
        {
            // InsuranceStartDate and InsuranceEndDate are encrypted independently, and this class
            // does not compare them, so their order is up to the caller.
            get { return SharedUtils.GetDateTime(CryptorEngine.Decrypt(this.InsuranceStartDate), false); }
            set { this.InsuranceStartDate = CryptorEngine.Encrypt(SharedUtils.DateTimeToString(value, "yyyy-MM-dd HH:mm:ss")); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime InsuranceEndDateDecrypt
        {
            get { return SharedUtils.GetDateTime(CryptorEngine.Decrypt(this.InsuranceEndDate), false); }
            set { this.InsuranceEndDate = CryptorEngine.Encrypt(SharedUtils.DateTimeToString(value, "yyyy-MM-dd HH:mm:ss")); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string CompanyNameDecrypt
        {
            get { return CryptorEngine.Decrypt(this.CompanyName); }
            set { this.CompanyName = CryptorEngine.Encrypt(value); }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public DateTime ExitDateDecrypt
        {
            // ExitDate uses the same "yyyy-MM-dd HH:mm:ss" format before encryption as the other
            // date companions, so all of them decrypt to text of one layout.
            get { return SharedUtils.GetDateTime(CryptorEngine.Decrypt(this.ExitDate), false); }
            set { this.ExitDate = CryptorEngine.Encrypt(SharedUtils.DateTimeToString(value, "yyyy-MM-dd HH:mm:ss")); }
        }
    }
}
