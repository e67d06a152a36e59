using System;
using System.Xml.Serialization;

namespace MinoTia.EVS.CTSMAPI
{
    /** A value set named by its id, with its name */
    [XmlType(Namespace = "urn://MinoTia.org/CTSMAPI", TypeName = "ValueSetDescriptor")]
    [Serializable()]
    public class ValueSetDescriptor
    {
        public string valueSet_id;
        public string valueSet_name;
    }

    /** A concept that a value set references */
    [XmlType(Namespace = "urn://MinoTia.org/CTSMAPI", TypeName = "ValueSetCodeReference")]
    [Serializable()]
    public class ValueSetCodeReference
    {
        public string codeSystem_id;
        public string concept_code;
    }

    /** A value set that another value set includes */
    [XmlType(Namespace = "urn://MinoTia.org/CTSMAPI", TypeName = "ValueSetConstructor")]
    [Serializable()]
    public class ValueSetConstructor
    {
        public string valueSet_id;
    }
}
