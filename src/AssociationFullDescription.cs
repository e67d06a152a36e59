using System;
using System.Xml.Serialization;

namespace MinoTia.EVS.CTSEdit
{
    /** @brief Full description of an association*/
    [XmlType(Namespace = "urn://MinoTia.org/CTSEdit", TypeName = "AssociationFullDescription")]
    [Serializable()]
    public class AssociationFullDescription
    {
        /** Association ( name of the relation and the definition) (usually relation within a coding scheme are named predicate)*/
        public Association association;
        /** Additional definition of the association. (describe the particularities of the association: transitivity, symmetry, ...)*/
        public AssociationAttribute attributes;
    }
}
