using System;
using System.Xml.Serialization;

namespace MinoTia.EVS.CTSEdit
{
    /** @brief Attributes describing an association in a CodeSytem
     *  The attributes complet the description of the association 
     */
    [XmlType(Namespace = "urn://MinoTia.org/CTSEdit", TypeName = "AssociationAttribute")]
    [Serializable()]
    public class AssociationAttribute
    {
        /// <summary>
        /// XmlSerializer writes the public read-write properties rather than these private fields,
        /// so renaming a property changes its XML element name. The implicit parameterless
        /// constructor that XmlSerializer needs must stay.
        /// </summary>
        private Boolean isSymetric;
        private Boolean isTransitive;
        private String reverseRelationShipCode;

        /**
         * True if the association is transitive
         */
        public Boolean IsTransitive
        {
            get { return isTransitive; }
            set { isTransitive = value; }
        }

        /**
         * True if the association is Symetric
         */
        public Boolean IsSymetric
        {
            get { return isSymetric; }
            set { isSymetric = value; }
        }

        /**
         * reverse association 
         */
        public String ReverseRelationShipCode
        {
            get { return reverseRelationShipCode; }
            set { reverseRelationShipCode = value; }
        }

    }
}
