using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.Web;
using time.track.logic.Dtos;
using time.track.logic.Resources.Localization;

namespace time.track.logic
{
    /// <summary>
    /// The settings of the installation (Parameters table), the licence answer for this app and
    /// the lookup lists the pages share.
    /// </summary>
    public class Parameters
    {
        private readonly Logic _logic;

        public ParameterSettings ParametersDto { get; set; } = new ParameterSettings();

        /// <summary>
        /// What the licence grants this app (Licence.GetLicenceInfo / GetLicenceInfoCloud).
        /// </summary>
        public Version TimeTrackPermitions { get; set; }

        /// <summary>
        /// The lookup tables read at start (DataLayer.getAllAuxTables).
        /// </summary>
        public DataLayer.AuxTables AllAuxTab { get; set; }

        /// <summary>
        /// The twelve months, January first, with the month number as value.
        /// </summary>
        public List<ListEditItem> Months { get; set; } = new List<ListEditItem>();

        /// <summary>
        /// From ten years back to ten years ahead, ascending, with the year as value; index 10 is
        /// the current year.
        /// </summary>
        public List<ListEditItem> Years { get; set; } = new List<ListEditItem>();

        /// <summary>
        /// Language of the installation: 0 pt-PT, 1 en-GB, 2 fr-FR, 3 es-ES.
        /// </summary>
        public int? Language { get; set; }

        public Parameters(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>
        /// Fills parameters.ParametersDto from the Parameters rows: each row sets the setting of
        /// its name (case ignored). Rows with no matching setting are ignored, and a value that
        /// does not convert leaves the setting as it was.
        /// </summary>
        public static Parameters LoadParameters(Parameters parameters, List<ParameterDto> rows)
        {
            var settings = new ParameterSettings();
            foreach (ParameterDto row in rows)
            {
                PropertyInfo property = typeof(ParameterSettings).GetProperty(row.Name ?? "", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                    continue;
                try
                {
                    property.SetValue(settings, FromText(row.Value, property.PropertyType));
                }
                catch (Exception ex)
                {
                    utils.Shared.Log.Error("Parameter " + row.Name + " has an invalid value: " + row.Value, ex);
                }
            }
            parameters.ParametersDto = settings;
            return parameters;
        }

        /// <summary>
        /// Writes the settings that differ between oldSettings and newSettings to their rows,
        /// adding the row of a setting that has none.
        /// </summary>
        public void SaveParameters(ParameterSettings oldSettings, ParameterSettings newSettings)
        {
            List<ParameterDto> rows = _logic.Database.GetAllParameterDto();
            foreach (string name in SharedUtils.GetModifiedProperties(oldSettings, newSettings))
            {
                PropertyInfo property = typeof(ParameterSettings).GetProperty(name);
                string value = ToText(property.GetValue(newSettings));
                string rowName = char.ToLowerInvariant(name[0]) + name.Substring(1);
                ParameterDto row = rows.FirstOrDefault(x => string.Equals(x.Name, rowName, StringComparison.OrdinalIgnoreCase));
                if (row == null)
                {
                    _logic.Database.AddParameterDto(new ParameterDto { Name = rowName, Value = value, DefaultValue = value });
                }
                else
                {
                    row.Value = value;
                    row.UpdatedAt = DateTime.Now;
                    _logic.Database.UpdateParameterDto(row);
                }
            }
        }

        /// <summary>
        /// Keeps a copy of the company logo (stored in the database under ParametersDto.CompanyLogo)
        /// in the pictures folder, so pages can show it from there. An existing file is kept.
        /// </summary>
        public void LoadConfigurationParametro(string picturesLocation)
        {
            try
            {
                string logo = ParametersDto.CompanyLogo;
                if (string.IsNullOrEmpty(logo) || string.IsNullOrEmpty(picturesLocation))
                    return;
                string file = Path.Combine(picturesLocation, logo);
                if (File.Exists(file))
                    return;
                byte[] bytes = _logic.DbMethods.getEmployeeProfilePicture(logo, "99999999-9999-9999-9999-999999999999", true);
                if (bytes != null && bytes.Length > 0)
                {
                    Utils.EnsureDirectoryExists(picturesLocation);
                    File.WriteAllBytes(file, bytes);
                }
            }
            catch (Exception ex)
            {
                utils.Shared.Log.Error("LoadConfigurationParametro", ex);
            }
        }

        /// <summary>
        /// Builds the month (from Resx, as the pages name months) and year lists in the current language.
        /// </summary>
        public void LoadAuxiliarParameters()
        {
            Months = new[] { Resx.January, Resx.February, Resx.March, Resx.April, Resx.May, Resx.June, Resx.July, Resx.August, Resx.September, Resx.October, Resx.November, Resx.December }
                .Select((name, i) => new ListEditItem(name, i + 1))
                .ToList();
            int year = DateTime.Now.Year;
            Years = Enumerable.Range(year - 10, 21)
                .Select(y => new ListEditItem(y.ToString(), y))
                .ToList();
        }

        /// <summary>
        /// Culture name of a Language value: 0 pt-PT, 1 en-GB, 2 fr-FR, 3 es-ES; other values give
        /// pt-PT.
        /// </summary>
        public string GetStringLanguage(int language)
        {
            switch (language)
            {
                case 1:
                    return "en-GB";
                case 2:
                    return "fr-FR";
                case 3:
                    return "es-ES";
                default:
                    return "pt-PT";
            }
        }

        private static object FromText(string value, Type type)
        {
            if (type == typeof(bool))
                return SharedUtils.GetBoolFromString(value, false);
            if (type == typeof(string))
                return value ?? "";
            if (type == typeof(DateTime))
                return DateTime.Parse(value, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static string ToText(object value)
        {
            if (value is DateTime date)
                return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
