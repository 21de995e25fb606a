/*
 * Visitor record tied to the Visitors table. It holds identity, access flags, card and document
 * links, contact details and a block of membership and payment fields, all as plain properties.
 * Strings default to empty rather than null and link keys default to Guid.Empty. The visitor's own
 * key is the exception and is freshly generated for each instance.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Visitors")]
    public class VisitorDto
    {
        /// <summary>
        /// A new key is generated for every instance, and GridRowDto.MapVisitors copies it into the
        /// grid row Id.
        /// </summary>
        [Key] public Guid IdVisitors { get; set; } = Guid.NewGuid();

        /// <summary>
        /// GridRowDto.MapVisitors shows this number as text, so an unset visitor appears with code
        /// "0".
        /// </summary>
        public int Number { get; set; } = 0;

        public string Name { get; set; } = string.Empty;

        public string Company { get; set; } = string.Empty;

        public string Observations { get; set; } = string.Empty;

        public Guid IdDocuments { get; set; } = Guid.Empty;

        public string DocNumber { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// A new visitor starts inactive but with AllowAcess true; the two flags are independent of
        /// each other.
        /// </summary>
        public bool Active { get; set; } = false;

        public string Template { get; set; } = string.Empty;

        public bool AllowAcess { get; set; } = true;

        public Guid IdUsers { get; set; } = Guid.Empty;

        /// <summary>
        /// Registration and birth dates are held as strings, not DateTime, so their format is
        /// whatever the callers write.
        /// </summary>
        public string RegisterDate { get; set; } = string.Empty;

        public int Gender { get; set; } = 0;

        public int Master { get; set; } = 0;

        public Guid IdVisitorCardRequisition { get; set; } = Guid.Empty;

        public Guid IdCardProfile { get; set; } = Guid.Empty;

        public string DateBirth { get; set; } = string.Empty;
        public string Profession { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string FiscalNumber { get; set; } = string.Empty;
        public string MaritalStatus { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string Cellphone { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;

        /// <summary>
        /// Protocol through MonthlyPayment are all free text, including Weight and the payment
        /// values, so no numeric checks happen here.
        /// </summary>
        public string Protocol { get; set; } = string.Empty;
        public string Package { get; set; } = string.Empty;
        public string Family { get; set; } = string.Empty;
        public string DateRegistration { get; set; } = string.Empty;
        public string HealthObservations { get; set; } = string.Empty;
        public string EmergencyName { get; set; } = string.Empty;
        public string EmergencyPhone { get; set; } = string.Empty;
        public string Weight { get; set; } = string.Empty;
        public string Goals { get; set; } = string.Empty;
        public string Preferences { get; set; } = string.Empty;
        public string PersonalTrainerName { get; set; } = string.Empty;
        public string PersonalTrainerSchedule { get; set; } = string.Empty;
        public string LastPayment { get; set; } = string.Empty;
        public string Annuity { get; set; } = string.Empty;
        public string MonthlyPayment { get; set; } = string.Empty;

        /// <summary>
        /// It has no initializer, so it starts false like the explicitly set flags below it.
        /// </summary>
        public bool AllowNegativeBalance { get; set; }

        public bool AllowMasterAssociation { get; set; } = false;

        public Guid OidClientPos { get; set; } = Guid.Empty;

        public bool GenerateRandomQrcode { get; set; } = false;

        public string Username { get; set; } = string.Empty;

        public string LoginPassword { get; set; } = string.Empty;

        /// <summary>
        /// Taken from the local clock when the object is constructed; the update and deletion
        /// stamps start null.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;

        public DateTime? UpdatedAt { get; set; } = null;

        public DateTime? DeletedAt { get; set; } = null;
    }
}
