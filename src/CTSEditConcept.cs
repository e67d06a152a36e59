/*
 * Edits concepts and the rows that hang off them: properties, designations and relationships. Each
 * of these is validated against the concept's code system, either its attribute values in
 * code_system_attribute or its association rows. Public methods check nulls and paired list
 * lengths, then do all their work in one Call transaction. Updates of properties and designations
 * remove the old row and insert the new one through the shared private helpers, so the insert
 * rules apply again. Remove finds a row by matching only the fields that are not null and requires
 * exactly one match.
 */
using System.Collections.Generic;
using MinoTia.EVS.CTSVAPI;
using static MinoTia.EVS.CTSEdit.ExceptionType;

namespace MinoTia.EVS.CTSEdit
{
    /** Implements ICTSEditConcept */
    public class CTSEditConcept : EditService, ICTSEditConcept
    {
        private const string ConceptSql = "select 1 from concept where code_system_id = @p0 and code = @p1";

        public void InsertConceptOrAttribute(List<CompleteCodedConceptDescription> concept, List<bool> isNew)
        {
            NotNull("concept,isNew", concept, isNew);
            // concept and isNew pair by position, as in InsertCodeSystemOrAttribute.
            Pairs(Fault<UnexpectedCorrespondenceBetweenValue>(), concept, isNew);
            Call(db =>
            {
                for (int i = 0; i < concept.Count; i++)
                {
                    var id = concept[i].concept_id;
                    if (isNew[i])
                    {
                        // A new concept needs an existing code system (otherwise
                        // ConceptCannotBeInserted) and must not already exist (otherwise
                        // ConceptAlreadyExist).
                        if (!db.Has(CodeSystemSql, id.codeSystem_id)) throw Custom(ConceptCannotBeInserted, Name(id));
                        if (db.Has(ConceptSql, id.codeSystem_id, id.concept_code)) throw Custom(ConceptAlreadyExist, Name(id));
                        // This is a positional insert of code system, code and status.
                        db.Exec(ConceptCannotBeInserted, Name(id), "insert into concept values (@p0, @p1, @p2)", id.codeSystem_id, id.concept_code, concept[i].conceptStatus_code);
                    }
                    else if (!db.Has(ConceptSql, id.codeSystem_id, id.concept_code)) throw Custom(ConceptCannotBeInserted, Name(id));
                    // Properties and designations are added right after their concept, and a null
                    // list counts as empty. For this path, a failing property insert is
                    // CannotInsertConceptProperty.
                    foreach (var property in concept[i].properties ?? new List<ConceptProperty>()) InsertProperty(db, id, property, CannotInsertConceptProperty);
                    foreach (var designation in concept[i].designations ?? new List<ConceptDesignation>()) InsertDesignation(db, id, designation);
                }
                // after all concepts, so that a relationship can target a concept of the same call
                foreach (var description in concept)
                    foreach (var relationship in description.relationships ?? new List<ConceptRelationship>())
                    {
                        // The relationship's source is the described concept, and the target code
                        // is taken in the same code system.
                        var id = description.concept_id;
                        var detail = Name(id) + " " + relationship.target_code;
                        // The relation must exist as an association row of this code system, so
                        // InsertAssociation has to have run first; a 'relation' attribute alone is
                        // not enough.
                        if (!db.Has("select 1 from association where code_system_id = @p0 and relation = @p1", id.codeSystem_id, relationship.relationship_code))
                            throw Custom(NoConceptRelationDefinitionForCS, detail);
                        // Any database failure of the insert, such as a constraint on the target
                        // code, becomes CannotInsertConceptAssociationsToCMultiAttrib.
                        db.Exec(CannotInsertConceptAssociationsToCMultiAttrib, detail, "insert into concept_relationship values (@p0, @p1, @p2, @p3)",
                            id.codeSystem_id, id.concept_code, relationship.relationship_code, relationship.target_code);
                    }
            });
        }

        public void UpdateConcept(List<ConceptId> concept_id, List<string> conceptStatus_code)
        {
            NotNull("concept_id,conceptStatus_code", concept_id, conceptStatus_code);
            // Each concept gets the status at the same position, or the call faults with
            // UnexpectedNumberOfAttributes.
            Pairs(Fault<UnexpectedNumberOfAttributes>(), concept_id, conceptStatus_code);
            Call(db =>
            {
                // An unknown concept changes no row, so Must faults with CannotUpdateConcept.
                for (int i = 0; i < concept_id.Count; i++)
                    db.Must(CannotUpdateConcept, Name(concept_id[i]), "update concept set status = @p2 where code_system_id = @p0 and code = @p1",
                        concept_id[i].codeSystem_id, concept_id[i].concept_code, conceptStatus_code[i]);
            });
        }

        public void UpdateConceptProperty(List<ConceptId> concept_id, List<List<ConceptProperty>> propertiesOld, List<List<ConceptProperty>> propertiesNew)
        {
            NotNull("concept_id,propertiesOld,propertiesNew", concept_id, propertiesOld, propertiesNew);
            Pairs(Fault<UnexpectedNumberOfParametersSupplied>(), concept_id, propertiesOld, propertiesNew);
            Call(db =>
            {
                for (int i = 0; i < concept_id.Count; i++)
                {
                    // For each concept, propertiesOld[i][j] is replaced by propertiesNew[i][j], so
                    // the inner lists must match in length.
                    Pairs(Fault<UnexpectedNumberOfAttributes>(), propertiesOld[i], propertiesNew[i]);
                    for (int j = 0; j < propertiesOld[i].Count; j++)
                    {
                        // The old property is located by its non-null fields; no match and several
                        // matches both fault with CannotBeIdentifiedAUniquePropertyOrDesignation.
                        RemoveProperty(db, concept_id[i], propertiesOld[i][j], CannotBeIdentifiedAUniquePropertyOrDesignation);
                        // This is checked after the removal, but the fault prevents the commit, so
                        // the removal does not persist.
                        if (propertiesNew[i][j].property_value == null) throw Custom(PropertyValueThatYouWantToUpdateIsNull, Name(concept_id[i]));
                        // The new property is validated again: its code, its language and its mime
                        // type when given. A failing insert is reported as
                        // CannotUpdateConceptProperty.
                        InsertProperty(db, concept_id[i], propertiesNew[i][j], CannotUpdateConceptProperty);
                    }
                }
            });
        }

        public void UpdateConceptDesignation(List<ConceptId> concept_id, List<List<ConceptDesignation>> designationsOld, List<List<ConceptDesignation>> designationsNew)
        {
            NotNull("concept_id,designationsOld,designationsNew", concept_id, designationsOld, designationsNew);
            Pairs(Fault<UnexpectedNumberOfParametersSupplied>(), concept_id, designationsOld, designationsNew);
            Call(db =>
            {
                for (int i = 0; i < concept_id.Count; i++)
                {
                    Pairs(Fault<UnexpectedNumberOfAttributes>(), designationsOld[i], designationsNew[i]);
                    for (int j = 0; j < designationsOld[i].Count; j++)
                    {
                        // isPreferred is a bool and so is never null, so it is always part of the
                        // match that finds the old designation.
                        RemoveDesignation(db, concept_id[i], designationsOld[i][j]);
                        // Inserting after removing keeps the one-preferred rule workable:
                        // replacing preferred "A" by preferred "B" drops the count to 0 and then
                        // brings it back to 1.
                        InsertDesignation(db, concept_id[i], designationsNew[i][j]);
                    }
                }
            });
        }

        /** A concept that others refer to stays (foreign keys) */
        public void DeleteConcept(List<ConceptId> concept_id)
        {
            NotNull("concept_id", concept_id);
            Call(db =>
            {
                foreach (var id in concept_id)
                    db.Must(CannotDeleteConcept, Name(id), "delete from concept where code_system_id = @p0 and code = @p1", id.codeSystem_id, id.concept_code);
            });
        }

        public void DeleteConceptProperty(List<ConceptId> concept_id, List<List<ConceptProperty>> properties)
        {
            NotNull("concept_id,properties", concept_id, properties);
            Pairs(Fault<UnexpectedNumberOfAttributes>(), concept_id, properties);
            Call(db =>
            {
                for (int i = 0; i < concept_id.Count; i++)
                    foreach (var property in properties[i]) RemoveProperty(db, concept_id[i], property, CannotDeleteConceptProperties);
            });
        }

        public void DeleteConceptDesignation(List<ConceptId> concept_id, List<List<ConceptDesignation>> designations)
        {
            NotNull("concept_id,designations", concept_id, designations);
            Pairs(Fault<UnexpectedNumberOfAttributes>(), concept_id, designations);
            Call(db =>
            {
                for (int i = 0; i < concept_id.Count; i++)
                    foreach (var designation in designations[i]) RemoveDesignation(db, concept_id[i], designation);
            });
        }

        public void DeleteConceptAssociation(List<ConceptId> concept_id, List<List<ConceptRelationship>> relationships)
        {
            NotNull("concept_id,relationships", concept_id, relationships);
            // Unlike the other length checks, a mismatch here is reported as UnexpectedError with
            // this message.
            Pairs(Unexpected("concept_id and relationships differ in length"), concept_id, relationships);
            Call(db =>
            {
                // All four key columns identify the row; if no row is deleted, Must faults with
                // CannotDeleteRelationOfAConcept.
                for (int i = 0; i < concept_id.Count; i++)
                    foreach (var relationship in relationships[i])
                        db.Must(CannotDeleteRelationOfAConcept, Name(concept_id[i]) + " " + relationship.target_code,
                            "delete from concept_relationship where code_system_id = @p0 and source_code = @p1 and relation = @p2 and target_code = @p3",
                            concept_id[i].codeSystem_id, concept_id[i].concept_code, relationship.relationship_code, relationship.target_code);
            });
        }

        /// <summary>
        /// Builds the fault detail, for example "1.2.3 C42" for code system "1.2.3" and code "C42".
        /// </summary>
        private static string Name(ConceptId id)
        {
            return id.codeSystem_id + " " + id.concept_code;
        }

        /// <summary>
        /// The property code must be a 'property' attribute of the code system; language and mime
        /// type are checked only when present, and a null one is stored as NULL. A failing insert
        /// is reported as the caller's otherFailure.
        /// </summary>
        private static void InsertProperty(Db db, ConceptId id, ConceptProperty property, ExceptionType otherFailure)
        {
            var detail = Name(id) + " " + property.property_code;
            Check(db, id, "property", property.property_code, PropertyNoMatchInCodingScheme, detail);
            if (property.language_code != null) Check(db, id, "language", property.language_code, LanguageNoMatchInCodingScheme, detail);
            if (property.mimeType_code != null) Check(db, id, "mimeType", property.mimeType_code, RepresentationalFormNoMatchInCodingScheme, detail);
            db.Exec(otherFailure, detail, "insert into concept_property (code_system_id, concept_code, property_code, property_value, language_code, mime_type_code) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                id.codeSystem_id, id.concept_code, property.property_code, property.property_value, property.language_code, property.mimeType_code);
        }

        /// <summary>
        /// The text and the language must both be non-empty, and the language must be a 'language'
        /// attribute. The insert has no fault type, so a database failure reaches Call and becomes
        /// UnexpectedError.
        /// </summary>
        private static void InsertDesignation(Db db, ConceptId id, ConceptDesignation designation)
        {
            var detail = Name(id) + " " + designation.designation;
            if (string.IsNullOrEmpty(designation.designation)) throw Custom(EmptyDesignation, detail);
            if (string.IsNullOrEmpty(designation.language_code)) throw Custom(EmptyLanguageForDesignation, detail);
            Check(db, id, "language", designation.language_code, LanguageNoMatchInCodingScheme, detail);
            db.Exec("insert into concept_designation (code_system_id, concept_code, designation, language_code, is_preferred) values (@p0, @p1, @p2, @p3, @p4)",
                id.codeSystem_id, id.concept_code, designation.designation, designation.language_code, designation.isPreferred);
            // The count runs after the insert and includes the new row. If the concept already has
            // preferred "A", adding preferred "B" gives 2 and faults, and the uncommitted insert
            // is then discarded.
            if (db.Rows("select 1 from concept_designation where code_system_id = @p0 and concept_code = @p1 and is_preferred", id.codeSystem_id, id.concept_code).Count > 1)
                throw Custom(CannotBeTwoDesinationWithIsPreferedSetToTrue, detail);
        }

        /// <summary>
        /// Looks up one (code system, kind, value) attribute row; kind has to equal the enum name
        /// stored by InsertCodeSystemOrAttribute.
        /// </summary>
        private static void Check(Db db, ConceptId id, string kind, string value, ExceptionType noMatch, string detail)
        {
            if (!db.Has("select 1 from code_system_attribute where code_system_id = @p0 and kind = @p1 and value = @p2", id.codeSystem_id, kind, value))
                throw Custom(noMatch, detail);
        }

        private static void RemoveProperty(Db db, ConceptId id, ConceptProperty property, ExceptionType none)
        {
            // Columns and values correspond by index, and a null property field drops out of the
            // match.
            Remove(db, "concept_property", id, new[] { "property_code", "property_value", "language_code", "mime_type_code" },
                new object[] { property.property_code, property.property_value, property.language_code, property.mimeType_code }, none);
        }

        private static void RemoveDesignation(Db db, ConceptId id, ConceptDesignation designation)
        {
            Remove(db, "concept_designation", id, new[] { "designation", "language_code", "is_preferred" },
                new object[] { designation.designation, designation.language_code, designation.isPreferred }, CannotBeIdentifiedAUniquePropertyOrDesignation);
        }

        /** Deletes the one row of the concept whose columns equal the values that are not null */
        private static void Remove(Db db, string table, ConceptId id, string[] columns, object[] values, ExceptionType none)
        {
            // The table and column names are joined into the SQL text, while the values go in as
            // parameters; the callers pass only fixed names.
            var sql = "select id from " + table + " where code_system_id = @p0 and concept_code = @p1";
            var args = new List<object> { id.codeSystem_id, id.concept_code };
            for (int k = 0; k < columns.Length; k++)
                if (values[k] != null)
                {
                    // Parameters are numbered from args.Count before each add. With a property
                    // code and a language but no value, this gives "and property_code = @p2 and
                    // language_code = @p3".
                    sql += " and " + columns[k] + " = @p" + args.Count;
                    args.Add(values[k]);
                }
            var rows = db.Rows(sql, args.ToArray());
            // No match is the caller's fault type and several matches are the ambiguity fault, so
            // only a single row goes on to be deleted.
            if (rows.Count == 0) throw Custom(none, Name(id));
            if (rows.Count > 1) throw Custom(CannotBeIdentifiedAUniquePropertyOrDesignation, Name(id));
            // The delete uses the surrogate id of the one matching row, so none of the other rows
            // of the concept is touched.
            db.Exec("delete from " + table + " where id = @p0", rows[0][0]);
        }
    }
}
