/*
 * Keeps the association table in step with the relations declared for each code system, inserting,
 * updating and deleting associations in batches. Each method checks the list and then each item
 * for null, builds a "codeSystemId relation" detail for its faults, and does all work inside one
 * Call transaction. A fault on any item means the transaction is never committed, so no part of
 * the batch persists.
 */
using System.Collections.Generic;
using static MinoTia.EVS.CTSEdit.ExceptionType;

namespace MinoTia.EVS.CTSEdit
{
    /** Implements ICTSEditAssociation */
    public class CTSEditAssociation : EditService, ICTSEditAssociation
    {
        public void InsertAssociation(List<AssociationFullDescription> associationDescriptionList)
        {
            // The list is checked before Call, so a null list faults with the parameter's name and
            // no connection is opened.
            NotNull("associationDescriptionList", associationDescriptionList);
            Call(db =>
            {
                foreach (var description in associationDescriptionList)
                {
                    // Items are checked inside the transaction; if item 3 is null, items 0 to 2
                    // have already been executed but are not committed.
                    NotNull("associationDescriptionList", description);
                    // NotNull reports whichever of the two is null first, naming "association" or
                    // "attributes".
                    NotNull("association,attributes", description.association, description.attributes);
                    var association = description.association;
                    // For example, code system "1.2.3" with relation "isA" gives the detail "1.2.3
                    // isA".
                    var detail = association.CodeSystemID + " " + association.RelationShipCode;
                    // A missing code system is reported as AssociationCannotBeInserted, not as a
                    // fault of its own.
                    if (!db.Has(CodeSystemSql, association.CodeSystemID)) throw Custom(AssociationCannotBeInserted, detail);
                    // The relation must already be stored as a 'relation' attribute value of the
                    // code system, the rows InsertCodeSystemOrAttribute writes.
                    if (!db.Has("select 1 from code_system_attribute where code_system_id = @p0 and kind = 'relation' and value = @p1", association.CodeSystemID, association.RelationShipCode))
                        throw Custom(NoRelationForCodingSchemeHasBeenDefined, detail);
                    // Any database failure of this insert, such as a constraint violation, becomes
                    // AssociationCannotBeInserted with the same detail.
                    db.Exec(AssociationCannotBeInserted, detail,
                        "insert into association (code_system_id, relation, is_symetric, is_transitive, reverse_relation) values (@p0, @p1, @p2, @p3, @p4)",
                        association.CodeSystemID, association.RelationShipCode, description.attributes.IsSymetric, description.attributes.IsTransitive, description.attributes.ReverseRelationShipCode);
                }
            });
        }

        public void UpdateAssociation(List<AssociationFullDescription> associationList)
        {
            NotNull("associationList", associationList);
            Call(db =>
            {
                foreach (var description in associationList)
                {
                    NotNull("associationList", description);
                    NotNull("association", description.association);
                    // Null attributes are reported as UnexpectedNumberOfAttributes rather than as
                    // a null parameter.
                    if (description.attributes == null) throw Fault<UnexpectedNumberOfAttributes>();
                    var association = description.association;
                    // Only the three attribute columns change, and the key stays as it is; Must
                    // faults both when the statement fails and when no association has this key.
                    db.Must(AssociationCannotBeUpdated, association.CodeSystemID + " " + association.RelationShipCode,
                        "update association set is_symetric = @p2, is_transitive = @p3, reverse_relation = @p4 where code_system_id = @p0 and relation = @p1",
                        association.CodeSystemID, association.RelationShipCode, description.attributes.IsSymetric, description.attributes.IsTransitive, description.attributes.ReverseRelationShipCode);
                }
            });
        }

        /** An association that a concept relationship uses stays (foreign key) */
        public void DeleteAssociation(List<Association> associationsList)
        {
            NotNull("associationsList", associationsList);
            Call(db =>
            {
                foreach (var association in associationsList)
                {
                    NotNull("associationsList", association);
                    // Must turns both outcomes into AssociationCannotBeDeleted: no row deleted,
                    // and a failed delete such as one blocked by a foreign key.
                    db.Must(AssociationCannotBeDeleted, association.CodeSystemID + " " + association.RelationShipCode,
                        "delete from association where code_system_id = @p0 and relation = @p1", association.CodeSystemID, association.RelationShipCode);
                }
            });
        }
    }
}
