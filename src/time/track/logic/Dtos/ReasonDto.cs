/*
 * Holds one reason record: a fresh Guid key, display text, colour names, a long run of int and
 * bool settings, and timestamps. Every field has a default, so a new instance is complete before
 * anything is set. Colours are stored only as strings. Four unmapped, JSON-ignored properties turn
 * those strings into System.Drawing.Color through SharedUtils and write them back, so the stored
 * and serialised form stays text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;
using time.track.Attributes;
using Newtonsoft.Json;

namespace time.track.logic.Dtos
{
    
    [TableName("Reasons")]
    public class ReasonDto
    {
        /// <summary>
        /// Guid.NewGuid() runs on each construction, so every new object carries its own key unless
        /// a caller assigns one.
        /// </summary>
        [Key]
        public Guid IdReasons { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = string.Empty;
        public string Abbreviation { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>
        /// Code defaults to the text "1", not an empty string, so a new reason already has a
        /// non-empty code.
        /// </summary>
        public string Code { get; set; } = "1";
        /// <summary>
        /// BackColor and TextColor hold colour names as text, White and Blue by default; the
        /// AsColor properties below read and write these same strings.
        /// </summary>
        public string BackColor { get; set; } = "White";
        public string TextColor { get; set; } = "Blue";
        /// <summary>
        /// WorkDays and AddToEffectiveHours start at 1 and the other int settings at 0. As ints
        /// they can hold values other than 0 and 1, so code testing them must compare numbers
        /// rather than treat them as bools.
        /// </summary>
        public int WorkDays { get; set; } = 1;
        public int MinDuration { get; set; } = 0;
        public int MaxDuration { get; set; } = 0;
        public int CalendarDays { get; set; } = 0;
        public int NeedContingent { get; set; } = 0;
        public int AddToEffectiveHours { get; set; } = 1;
        public int CountAbsenteeism { get; set; } = 0;
        public int DiscountFromExpectedHours { get; set; } = 0;
        public int AdjustFixedPeriod { get; set; } = 0;
        public int SeparateFixedPeriod { get; set; } = 0;
        public int DiscountFromPackageHours { get; set; } = 0;
        /// <summary>
        /// Bool settings are mixed in among the int ones; CountToEffectiveHours, IsExported and
        /// AllSuperiorLevels are the only bools that default to true.
        /// </summary>
        public bool DiscountFromSalary { get; set; } = false;
        public int DiscountFromVacations { get; set; } = 0;
        public int CountAsPresence { get; set; } = 0;
        public int CountToMealAllowance { get; set; } = 0;
        public bool JustifiedAbsences { get; set; } = false;
        public bool DiscountMealAllowance { get; set; } = false;
        public bool CountBalanceReport { get; set; } = false;
        public bool DiscountBalanceReport { get; set; } = false;
        public bool DiscountFromCompensatoryBreak { get; set; } = false;
        public bool CountToEffectiveHours { get; set; } = true;
        public bool IsExported { get; set; } = true;
        public int DiscountFromVacationsNextYear { get; set; } = 0;
        public int ShowInVacations { get; set; } = 0;
        public int BackColorYellowExportGerhup { get; set; } = 0;
        public int DifferentColorsWhenMovements { get; set; } = 0;
        public string BackColorWhenMovements { get; set; } = "White";
        public string TextColorWhenMovements { get; set; } = "Blue";
        public int AlertsWhenMovements { get; set; } = 0;
        public bool AllowEditHours { get; set; } = false;
        public bool StandardReason { get; set; } = false;
        public bool AllSuperiorLevels { get; set; } = true;
        public string CustomApprovalLevels { get; set; } = string.Empty;
        public int NumberOfApprovalsRequired { get; set; } = 0;
        public int MinDurationMinutes { get; set; } = 0;
        public int MaxDurationMinutes { get; set; } = 0;
        public bool GroupOnExport { get; set; } = false;
        public bool ExportedInDays { get; set; } = false;
        public bool DeleteVacationDay { get; set; } = false;
        public bool MandatoryAddJustificationDocument { get; set; } = false;
        public bool AbsenceTimeIsAddedToTheEffectiveHoursColumn { get; set; } = false;
        public bool AddAbsencesOnHolidaysIfHaveSchedule { get; set; } = false;
        public bool CountAsDayOff { get; set; } = false;
        /// <summary>
        /// CreatedAt takes DateTime.Now, which is local time, when the object is built; UpdatedAt
        /// and DeletedAt stay null until set.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        /// <summary>
        /// Each read converts BackColor through SharedUtils and each write replaces BackColor, so
        /// the string stays the only stored value. JsonIgnore keeps this view out of JSON, and
        /// NotMapped keeps it out of the column mapping.
        /// </summary>
        [JsonIgnore]
        [NotMapped]
        public Color BackColorAsColor
        {
            get => SharedUtils.ConvertToColor(BackColor);
            set => BackColor = SharedUtils.ConvertToString(value);
        }
        [JsonIgnore]
        [NotMapped]
        public Color TextColorAsColor
        {
            get => SharedUtils.ConvertToColor(TextColor);
            set => TextColor = SharedUtils.ConvertToString(value);
        }
        [JsonIgnore]
        [NotMapped]
        public Color BackColorWhenMovementsAsColor
        {
            get => SharedUtils.ConvertToColor(BackColorWhenMovements);
            set => BackColorWhenMovements = SharedUtils.ConvertToString(value);
        }
        [JsonIgnore]
        [NotMapped]
        public Color TextColorWhenMovementsAsColor
        {
            get => SharedUtils.ConvertToColor(TextColorWhenMovements);
            set => TextColorWhenMovements = SharedUtils.ConvertToString(value);
        }
    }
}
