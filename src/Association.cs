using System;
using System.Xml.Serialization;

namespace MinoTia.EVS.CTSEdit
{
    /** @brief An association and its associated relation
     *  An association is described by its name (relationShipCode) and the name of 
     *  coding scheme in which it is defined
     */
    [XmlType(Namespace = "urn://MinoTia.org/CTSEdit", TypeName = "Association")]
    [Serializable()]
    public class Association
    {
        /// <summary>
        /// RelationShipCode and CodeSystemID together name an association. DeleteAssociation
        /// receives only this pair, and AssociationFullDescription wraps it with the attributes for
        /// insert and update.
        /// </summary>
        private String relationShipCode;
        private String codeSystemID;

        /**
         * the name of the association
         */
        public String RelationShipCode
        {
            get { return relationShipCode; }
            set { relationShipCode = value; }
        }

        /**
         * the name of the CodingScheme in which the association is
         * defined. It is by default the same CodingScheme in which
         * the association is used. However the association can be defined
         * in a CodingScheme different to the one in which it is used by association 
         */
        public String CodeSystemID
        {
            get { return codeSystemID; }
            set { codeSystemID = value; }
        }

    }
}
