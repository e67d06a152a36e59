/*
 * Maintains code systems and their attribute values, the (code system, kind, value) rows in
 * code_system_attribute that the association and concept edits validate against. Paired parameter
 * lists are length-checked with Pairs before any database work, and each method then runs in one
 * Call transaction. Insert either creates a code system or only adds attribute values to an
 * existing one. Attribute updates and deletes address one row by code system, kind and value.
 * Deletion removes the rows that depend on a code system before the code system itself.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MinoTia.EVS.CTSVAPI;
using static MinoTia.EVS.CTSEdit.ExceptionType;

namespace MinoTia.EVS.CTSEdit
{
    /** Implements ICTSEditCodeSytem */
    public class CTSEditCodeSytem : EditService, ICTSEditCodeSytem
    {
        public void InsertCodeSystemOrAttribute(List<CodeSystemInfo> codeSystem, List<bool> isNew)
        {
            NotNull("codeSystem,isNew", codeSystem, isNew);
            // codeSystem and isNew pair by position; 3 infos with 2 flags fault with
            // UnexpectedCorrespondenceBetweenValue before a connection opens.
            Pairs(Fault<UnexpectedCorrespondenceBetweenValue>(), codeSystem, isNew);
            Call(db =>
            {
                for (int i = 0; i < codeSystem.Count; i++)
                {
                    var id = codeSystem[i].codeSystem_id;
                    if (isNew[i])
                    {
                        // The id must be digits separated by single dots, with \z so that no
                        // trailing newline slips through; "1.2.3" passes, while "1..2", "1.2." and
                        // null fail.
                        if (id == null || !Regex.IsMatch(id, @"^[0-9]+(\.[0-9]+)*\z")) throw Custom(CodingSchemeIDNotInACorrectFormat, id);
                        // An existing id is detected before the insert, so it gets
                        // CodingSchemeAlreadyExists instead of a generic insert failure.
                        if (db.Has(CodeSystemSql, id)) throw Custom(CodingSchemeAlreadyExists, id);
                        // No column list is given, so the table's columns must be in the order id,
                        // version, full name, description.
                        db.Exec(CodingSchemeCannotBeInserted, id, "insert into code_system values (@p0, @p1, @p2, @p3)",
                            id, codeSystem[i].codeSystem_version, codeSystem[i].fullName, codeSystem[i].codeSystemDescription);
                    }
                    else if (!db.Has(CodeSystemSql, id)) throw Custom(InsertCodingSchemeAttributesFailed, id);
                    // in the order of CodeSystemAttribute
                    var values = new[] { codeSystem[i].supportedLanguages, codeSystem[i].supportedMimeTypes, codeSystem[i].supportedProperties,
                        codeSystem[i].supportedRelationQualifiers, codeSystem[i].supportedRelations };
                    // A null value list is treated as empty; each value is stored with the enum
                    // member's name as its kind, the string that later lookups such as 'relation'
                    // and 'language' match.
                    for (int k = 0; k < values.Length; k++)
                        foreach (var value in values[k] ?? new List<string>())
                        {
                            var kind = (CodeSystemAttribute)k;
                            // When adding to an existing system, a failing insert is reported as
                            // DuplicateCodingSchemeAttribute; for a new system, relation values
                            // fail as RelationForCodingSchemeCannotBeInserted and the other kinds
                            // as CodingSchemeCannotBeInserted.
                            var onError = !isNew[i] ? DuplicateCodingSchemeAttribute
                                : kind == CodeSystemAttribute.relation ? RelationForCodingSchemeCannotBeInserted : CodingSchemeCannotBeInserted;
                            // The detail is, for example, "1.2.3 language en".
                            db.Exec(onError, id + " " + kind + " " + value, "insert into code_system_attribute values (@p0, @p1, @p2)", id, kind.ToString(), value);
                        }
                }
            });
        }

        public void UpdateCodeSystem(List<CodeSystemIdAndVersions> codeSystem, List<string> codeSystemDescription, List<string> fullName)
        {
            NotNull("codeSystem,codeSystemDescription,fullName", codeSystem, codeSystemDescription, fullName);
            // All three lists must be the same length, or the call faults with
            // UnexpectedNumberOfParametersSupplied.
            Pairs(Fault<UnexpectedNumberOfParametersSupplied>(), codeSystem, codeSystemDescription, fullName);
            Call(db =>
            {
                for (int i = 0; i < codeSystem.Count; i++)
                {
                    // Version, description and full name are all overwritten, with null where the
                    // list holds null; an unknown id changes no row, so Must faults.
                    db.Must(CannotUpdateCodingScheme, codeSystem[i].codeSystem_id, "update code_system set version = @p1, description = @p2, full_name = @p3 where id = @p0",
                        codeSystem[i].codeSystem_id, codeSystem[i].codeSystem_version, codeSystemDescription[i], fullName[i]);
                }
            });
        }

        /** A renamed value follows into the associations and concepts that use it (on update cascade) */
        public void UpdateCodeSystemAttribute(List<string> codeSystemID, List<List<CodeSystemAttribute>> attribute, List<List<string>> attributeOldValue, List<List<string>> attributeNewValue)
        {
            NotNull("codeSystemID,attribute,attributeOldValue,attributeNewValue", codeSystemID, attribute, attributeOldValue, attributeNewValue);
            // The outer lists pair one entry per code system; the inner lists are checked per code
            // system below.
            Pairs(Fault<UnexpectedNumberOfAttributes>(), codeSystemID, attribute, attributeOldValue, attributeNewValue);
            Call(db =>
            {
                for (int i = 0; i < codeSystemID.Count; i++)
                {
                    // This check runs inside the transaction, so a mismatch for the second code
                    // system also discards the updates already made for the first.
                    Pairs(Fault<UnexpectedNumberOfAttributes>(), attribute[i], attributeOldValue[i], attributeNewValue[i]);
                    for (int j = 0; j < attribute[i].Count; j++)
                    {
                        var detail = codeSystemID[i] + " " + attribute[i][j] + " " + attributeOldValue[i][j];
                        // A failing statement, for example when the new value already exists, is
                        // DuplicateCodingSchemeAttribute; zero rows changed, meaning the old value
                        // is not there, is UpdateCodingSchemeAttributesFailed.
                        if (db.Exec(DuplicateCodingSchemeAttribute, detail, "update code_system_attribute set value = @p3 where code_system_id = @p0 and kind = @p1 and value = @p2",
                            codeSystemID[i], attribute[i][j].ToString(), attributeOldValue[i][j], attributeNewValue[i][j]) == 0)
                            throw Custom(UpdateCodingSchemeAttributesFailed, detail);
                    }
                }
            });
        }

        /** Removes the code system with its attributes, associations and concepts; what uses one goes before it,
         *  since a cascade checks the foreign keys of each table it empties at once */
        public void DeleteCodeSystem(List<string> codeSystemID)
        {
            NotNull("codeSystemID", codeSystemID);
            Call(db =>
            {
                foreach (var id in codeSystemID)
                {
                    // Three statements in one command remove the dependents in this order; the row
                    // count is ignored, so a code system with no dependents passes on to the next
                    // step.
                    db.Exec(CodingSchemeCannotBeDeleted, id, "delete from concept_relationship where code_system_id = @p0; " +
                        "delete from concept where code_system_id = @p0; delete from association where code_system_id = @p0", id);
                    // Must faults when no code_system row has this id, so an unknown id aborts the
                    // whole batch.
                    db.Must(CodingSchemeCannotBeDeleted, id, "delete from code_system where id = @p0", id);
                }
            });
        }

        public void DeleteCodeSystemAttribute(List<string> codeSystemID, List<List<CodeSystemAttribute>> attribute, List<List<string>> attributeValue)
        {
            NotNull("codeSystemID,attribute,attributeValue", codeSystemID, attribute, attributeValue);
            // The outer lists pair per code system, and the inner kind and value lists are paired
            // again below.
            Pairs(Fault<UnexpectedNumberOfAttributes>(), codeSystemID, attribute, attributeValue);
            Call(db =>
            {
                for (int i = 0; i < codeSystemID.Count; i++)
                {
                    Pairs(Fault<UnexpectedNumberOfAttributes>(), attribute[i], attributeValue[i]);
                    for (int j = 0; j < attribute[i].Count; j++)
                    {
                        var detail = codeSystemID[i] + " " + attribute[i][j] + " " + attributeValue[i][j];
                        // A failing delete of a relation value gets its own fault type; a failing
                        // delete of any other kind is CodingSchemeAttributeCannotBeDeleted.
                        var used = attribute[i][j] == CodeSystemAttribute.relation ? CodingSchemeRelationCannotBeDeleted : CodingSchemeAttributeCannotBeDeleted;
                        // If no row matches, the call faults with
                        // CodingSchemeAttributeCannotBeDeleted whatever the kind.
                        if (db.Exec(used, detail, "delete from code_system_attribute where code_system_id = @p0 and kind = @p1 and value = @p2",
                            codeSystemID[i], attribute[i][j].ToString(), attributeValue[i][j]) == 0)
                            throw Custom(CodingSchemeAttributeCannotBeDeleted, detail);
                    }
                }
            });
        }
    }
}
