using System;
using System.Xml.Serialization;

namespace MinoTia.EVS.CTSEdit
{
    /**
      * The list of the attribute attached to a codeSystem
      * Must access to codeSystemVersionAttibute
      */
    [XmlType(Namespace = "urn://MinoTia.org/CTSEdit", TypeName = "CodeSystemAttribute")]
    [Serializable()]
    public enum CodeSystemAttribute
    {
        /// <summary>
        /// XmlSerializer writes these member names, so renaming one changes the XML value that
        /// clients send.
        /// </summary>
        language,
        mimeType,
        property,
        relationQualifier,
        relation
    }
}
