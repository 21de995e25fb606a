/*
 * Sixteen classes share one shape: two public string properties that XmlSerializer reads from and
 * writes to the XML attributes "pt" and "en" of an element. None of them has any logic, so all
 * behaviour comes from how the serializer handles attributes.
 */
using System.Xml.Serialization;

namespace time.track {
    /// <summary>
    /// Has no explicit constructor, so the implicit public parameterless one lets XmlSerializer
    /// create instances.
    /// </summary>
    public class HelpXMLAuxiliarTables {
        /// <summary>
        /// If the element has no "pt" attribute, deserializing leaves this property null; a null
        /// value is left out when serializing.
        /// </summary>
        [XmlAttribute("pt")]
        public string   pt { get; set; }
        /// <summary>
        /// Read separately from "pt", so an element may carry either attribute alone.
        /// </summary>
        [XmlAttribute("en")]
        public string   en { get; set; }
    }

    /// <summary>
    /// The same shape as the class above, so it maps attributes the same way.
    /// </summary>
    public class HelpXMLDepartmentsEdit {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLCostCentersEdit {
        /// <summary>
        /// The setter must stay public, because XmlSerializer fills the property only through
        /// public accessors.
        /// </summary>
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesDetails {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepEmployeesDetails {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepEmployeesSchedules {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesWorkHours {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesWorkHoursVh {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    /// <summary>
    /// Matches the other classes here; any renamed XmlAttribute value would stop matching existing
    /// XML.
    /// </summary>
    public class HelpXMLEmplMonthWorkResume {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesExtraHours {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepEmployeesExtraHoursParam {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepEmplExtraHoursNightShift {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesVacacions {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesAbsences {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesAbsencesTypes {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    /// <summary>
    /// The same two-attribute mapping as every class before it.
    /// </summary>
    public class HelpXMLRepAllEmployeesAbsencesAllYear {
        [XmlAttribute("pt")]
        public string pt { get; set; }
        [XmlAttribute("en")]
        public string en { get; set; }
    }
}
