/*
 * Sixteen classes give XmlSerializer the same shape: each maps two string properties to the XML
 * attributes pt and en, so one element's two attribute values land on one object. No logic links
 * them, and they differ only by type name. Because none carries XmlRoot, XmlSerializer uses the
 * class name as the element name when a class is the root.
 */
using System.Xml.Serialization;

namespace time.track
{
    public class HelpXMLAuxiliarTables
    {
        /// <summary>
        /// The attribute name must match exactly, including case. An element without pt leaves this
        /// property null, not empty.
        /// </summary>
        [XmlAttribute("pt")]
        public string pt { get; set; }

        /// <summary>
        /// As with pt, a missing en attribute deserializes to null, so any reader of this value
        /// must allow for that.
        /// </summary>
        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLDepartmentsEdit
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLCostCentersEdit
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesDetails
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }


    public class HelpXMLRepEmployeesDetails
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }


    public class HelpXMLRepEmployeesSchedules
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesWorkHours
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }


    /// <summary>
    /// This class matches the one above member for member, yet the two remain separate types that
    /// can't be assigned to each other.
    /// </summary>
    public class HelpXMLRepAllEmployeesWorkHoursVh
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }


    public class HelpXMLEmplMonthWorkResume
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }


    public class HelpXMLRepAllEmployeesExtraHours
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepEmployeesExtraHoursParam
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }


    /// <summary>
    /// The attribute names come from XmlAttribute, not from the property names, so renaming a
    /// property here keeps the XML format unchanged.
    /// </summary>
    public class HelpXMLRepEmplExtraHoursNightShift
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }


    public class HelpXMLRepAllEmployeesVacacions
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesAbsences
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }

    public class HelpXMLRepAllEmployeesAbsencesTypes
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }

    /// <summary>
    /// Renaming this class changes the root element name that XmlSerializer expects, which breaks
    /// the reading of existing XML that was written with the old name.
    /// </summary>
    public class HelpXMLRepAllEmployeesAbsencesAllYear
    {
        [XmlAttribute("pt")]
        public string pt { get; set; }

        [XmlAttribute("en")]
        public string en { get; set; }
    }
}
