/*
 * Edits value sets stored in the database: their rows, code lists, inclusions of other value sets,
 * bindings to vocabulary domains and the stored expansion. Each public method hands its arguments
 * to Given, checks parallel lists with Pairs where there are several, then does all its statements
 * inside one Call lambda on the Db it is given. Parallel lists are read by the same index, so
 * element i of every list describes one record. InsertCodes, Include and Bind hold the checks
 * shared by the insert and update variants. ReExpandValueSet rebuilds value_set_expansion from the
 * tables the other methods write.
 */
using System.Collections.Generic;
using MinoTia.EVS.CTSMAPI;
using static MinoTia.EVS.CTSEdit.ExceptionType;

namespace MinoTia.EVS.CTSEdit
{
    /** Implements IEditValueSet */
    public class EditValueSet : EditService, IEditValueSet
    {
        /// <summary>
        /// Existence test for a value set id, shared by the insert, code, include, bind and expand
        /// paths.
        /// </summary>
        private const string ValueSetSql = "select 1 from value_set where id = @p0";
        /// <summary>
        /// Shared WHERE clause matching one binding on value set, domain and context; it is
        /// appended to a delete and used with all three parameters.
        /// </summary>
        private const string BindingSql = " where value_set_id = @p0 and vocabulary_domain = @p1 and context = @p2";

        /// <summary>
        /// Inserts one value set per index; allCodes[i] is stored with the row, and
        /// ReExpandValueSet reads it to take every concept of the based-on code system.
        /// </summary>
        public void InsertValueSet(List<ValueSetDescriptor> valueSet, List<string> basedOnCodeSystem_ID, List<bool> allCodes, List<string> definingExpression, List<string> description)
        {
            Given(valueSet, basedOnCodeSystem_ID, allCodes, definingExpression, description);
            Pairs(Unexpected("The lists differ in length"), valueSet, basedOnCodeSystem_ID, allCodes, definingExpression, description);
            Call(db =>
            {
                for (int i = 0; i < valueSet.Count; i++)
                {
                    var id = valueSet[i].valueSet_id;
                    // An empty id or one already stored is rejected before any insert for that
                    // index, so ids stay unique and non-empty.
                    if (string.IsNullOrEmpty(id) || db.Has(ValueSetSql, id)) throw Custom(InvalidValueSet_ID, id);
                    // Names are kept unique as well, by a lookup on name.
                    if (string.IsNullOrEmpty(valueSet[i].valueSet_name) || db.Has("select 1 from value_set where name = @p0", valueSet[i].valueSet_name))
                        throw Custom(InvalidValueSet_Name, valueSet[i].valueSet_name);
                    // nullif stores an empty based-on code system id as NULL. Exec is handed
                    // InvalidCodeSystem_ID and that id along with the statement.
                    db.Exec(InvalidCodeSystem_ID, basedOnCodeSystem_ID[i], "insert into value_set values (@p0, @p1, nullif(@p2, ''), @p3, @p4, @p5)",
                        id, valueSet[i].valueSet_name, basedOnCodeSystem_ID[i], allCodes[i], definingExpression[i], description[i]);
                }
            });
        }

        /// <summary>
        /// Only name, defining expression and description change; the id selects the row. A count
        /// of 0 means no value set has that id.
        /// </summary>
        public void UpdateValueSet(List<ValueSetDescriptor> valueSet, List<string> definingExpression, List<string> description)
        {
            Given(valueSet, definingExpression, description);
            Pairs(Fault<UnexpectedNumberOfAttributes>(), valueSet, definingExpression, description);
            Call(db =>
            {
                for (int i = 0; i < valueSet.Count; i++)
                    if (db.Exec("update value_set set name = @p1, defining_expression = @p2, description = @p3 where id = @p0",
                        valueSet[i].valueSet_id, valueSet[i].valueSet_name, definingExpression[i], description[i]) == 0)
                        throw Unexpected("Value set " + valueSet[i].valueSet_id + " is not stored");
            });
        }

        /** Its codes, inclusions, bindings and expansion go too (on delete cascade); one that another includes stays */
        public void DeleteValueSet(List<ValueSetDescriptor> valueSetID)
        {
            // Exec is handed InvalidValueSet and the id; a delete that touches no row is reported
            // as InvalidValueSet_ID.
            Given(valueSetID);
            Call(db =>
            {
                foreach (var valueSet in valueSetID)
                    if (db.Exec(InvalidValueSet, valueSet.valueSet_id, "delete from value_set where id = @p0", valueSet.valueSet_id) == 0)
                        throw Custom(InvalidValueSet_ID, valueSet.valueSet_id);
            });
        }

        public void InsertValueSet_CodeReferece(ValueSetDescriptor valueSet, List<ValueSetCodeReference> codes, List<bool> isHeadCode)
        {
            Given(valueSet, codes, isHeadCode);
            // Adds codes to those already stored; InsertCodes checks the value set and the code
            // systems first.
            Call(db => InsertCodes(db, valueSet, codes, isHeadCode));
        }

        public void UpdateValueSet_CodeReference(ValueSetDescriptor valueSet, List<ValueSetCodeReference> codes, List<bool> isHeadCode)
        {
            Given(valueSet, codes, isHeadCode);
            // Replaces the whole code list. With an empty codes list the set is left with no
            // codes.
            Call(db =>
            {
                db.Exec("delete from value_set_code where value_set_id = @p0", valueSet.valueSet_id);
                InsertCodes(db, valueSet, codes, isHeadCode);
            });
        }

        public void DeleteValueSet_CodeReference(ValueSetDescriptor valueSet, List<string> codes)
        {
            Given(valueSet, codes);
            Call(db =>
            {
                // Each code is removed by value set and concept code only, so one code is removed
                // from every code system that has it in this value set.
                foreach (var code in codes)
                    db.Must(InvalidConceptCode, code, "delete from value_set_code where value_set_id = @p0 and concept_code = @p1", valueSet.valueSet_id, code);
            });
        }

        public void InsertValueSet_ValueSetReferece(ValueSetDescriptor valueSet, List<ValueSetConstructor> valueSetReference)
        {
            Given(valueSet, valueSetReference);
            // Adds inclusions to those already stored.
            Call(db => Include(db, valueSet, valueSetReference));
        }

        public void UpdateValueSet_ValueSetReference(ValueSetDescriptor valueSet, List<ValueSetConstructor> valueSetReference)
        {
            Given(valueSet, valueSetReference);
            Call(db =>
            {
                // Drops every current inclusion of this value set, then stores the given list in
                // its place.
                db.Exec("delete from value_set_include where value_set_id = @p0", valueSet.valueSet_id);
                Include(db, valueSet, valueSetReference);
            });
        }

        public void DeleteValueSet_ValueSetReference(ValueSetDescriptor valueSet, List<ValueSetConstructor> valueSetReference)
        {
            Given(valueSet, valueSetReference);
            Call(db =>
            {
                // Removes one inclusion per element; the included set itself is left in value_set.
                foreach (var included in valueSetReference)
                    db.Must(InvalidValueSet, included.valueSet_id, "delete from value_set_include where value_set_id = @p0 and included_value_set_id = @p1",
                        valueSet.valueSet_id, included.valueSet_id);
            });
        }

        /// <summary>
        /// Binds valueSet[i] to vocabularyDomain[i] in context[i]; Bind checks each triple before
        /// it is inserted.
        /// </summary>
        public void InsertVocabularyDomain_ValueSet(List<ValueSetDescriptor> valueSet, List<string> vocabularyDomain, List<string> context)
        {
            Given(valueSet, vocabularyDomain, context);
            Pairs(Unexpected("The lists differ in length"), valueSet, vocabularyDomain, context);
            Call(db =>
            {
                for (int i = 0; i < valueSet.Count; i++) Bind(db, valueSet[i], vocabularyDomain[i], context[i]);
            });
        }

        /// <summary>
        /// Each index moves a binding: valueSetOld[i] in contextOld[i] becomes valueSet[i] in
        /// context[i]. The domain is vocabularyDomain[i] on both sides and does not change.
        /// </summary>
        public void UpdateVocabularyDomain_ValueSet(List<ValueSetDescriptor> valueSet, List<string> vocabularyDomain, List<string> context, List<ValueSetDescriptor> valueSetOld, List<string> contextOld)
        {
            Given(valueSet, vocabularyDomain, context, valueSetOld, contextOld);
            Pairs(Unexpected("The lists differ in length"), valueSet, vocabularyDomain, context, valueSetOld, contextOld);
            Call(db =>
            {
                for (int i = 0; i < valueSet.Count; i++)
                {
                    // The old binding is deleted before the new one is inserted, so re-binding the
                    // same triple does not meet the existing row.
                    db.Must(InvalidValueSet_Domain_Context, vocabularyDomain[i] + " " + contextOld[i], "delete from value_set_domain" + BindingSql,
                        valueSetOld[i].valueSet_id, vocabularyDomain[i], contextOld[i]);
                    Bind(db, valueSet[i], vocabularyDomain[i], context[i]);
                }
            });
        }

        public void DeleteVocabularyDomain_ValueSet(List<ValueSetDescriptor> valueSet, List<string> vocabularyDomain, List<string> context)
        {
            Given(valueSet, vocabularyDomain, context);
            Pairs(Unexpected("The lists differ in length"), valueSet, vocabularyDomain, context);
            Call(db =>
            {
                // Removes exactly the binding triple at each index.
                for (int i = 0; i < valueSet.Count; i++)
                    db.Must(InvalidValueSet_Domain_Context, vocabularyDomain[i] + " " + context[i], "delete from value_set_domain" + BindingSql,
                        valueSet[i].valueSet_id, vocabularyDomain[i], context[i]);
            });
        }

        /** Also every concept that reaches a head code through relationships of transitive associations */
        public void ReExpandValueSet(string valueSetId)
        {
            Given(valueSetId);
            Call(db =>
            {
                // The set must exist; otherwise the delete below would find nothing to clear and
                // the insert would write an expansion for an unstored id.
                if (!db.Has(ValueSetSql, valueSetId)) throw Custom(InvalidValueSet_ID, valueSetId);
                // Old expansion rows are removed first, so the result reflects only the current
                // codes, inclusions and associations.
                db.Exec("delete from value_set_expansion where value_set_id = @p0", valueSetId);
                // included walks value_set_include from the set down through every nested
                // inclusion; UNION drops rows already found, so a cycle ends the recursion. code
                // starts from the listed codes of all included sets and adds each source concept
                // of a transitive association whose target is a head code, marking it as head so
                // the walk continues. Example: with head code X, Y isA X and Z isA Y under
                // transitive isA, Y and then Z are added. The insert unions these with every
                // concept of each included all-codes set's code system.
                db.Exec(@"with recursive included(id) as (
                        select @p0::text union select i.included_value_set_id from value_set_include i join included on i.value_set_id = included.id),
                    code(code_system_id, concept_code, is_head_code) as (
                        select c.code_system_id, c.concept_code, c.is_head_code from value_set_code c join included on c.value_set_id = included.id
                        union select r.code_system_id, r.source_code, true from concept_relationship r
                        join association a on a.code_system_id = r.code_system_id and a.relation = r.relation and a.is_transitive
                        join code on code.is_head_code and code.code_system_id = r.code_system_id and code.concept_code = r.target_code)
                    insert into value_set_expansion
                    select @p0, c.code_system_id, c.code from concept c join value_set v on v.all_codes and v.based_on_code_system_id = c.code_system_id join included on v.id = included.id
                    union select @p0, code_system_id, concept_code from code", valueSetId);
            });
        }

        /// <summary>
        /// Checks the value set and then the list lengths, then inserts each code with its head
        /// flag after confirming its code system exists.
        /// </summary>
        private static void InsertCodes(Db db, ValueSetDescriptor valueSet, List<ValueSetCodeReference> codes, List<bool> isHeadCode)
        {
            if (!db.Has(ValueSetSql, valueSet.valueSet_id)) throw Custom(InvalidValueSet, valueSet.valueSet_id);
            Pairs(Unexpected("codes and isHeadCode differ in length"), codes, isHeadCode);
            for (int i = 0; i < codes.Count; i++)
            {
                if (!db.Has(CodeSystemSql, codes[i].codeSystem_id)) throw Custom(InvalidCodeSystem_ID, codes[i].codeSystem_id);
                // Exec is handed InvalidConceptCode with "codeSystem code" as its text.
                db.Exec(InvalidConceptCode, codes[i].codeSystem_id + " " + codes[i].concept_code, "insert into value_set_code values (@p0, @p1, @p2, @p3)",
                    valueSet.valueSet_id, codes[i].codeSystem_id, codes[i].concept_code, isHeadCode[i]);
            }
        }

        /// <summary>
        /// Stores one inclusion per element after checking both sets exist and differ.
        /// </summary>
        private static void Include(Db db, ValueSetDescriptor valueSet, List<ValueSetConstructor> valueSetReference)
        {
            foreach (var included in valueSetReference)
            {
                // The outer set is checked again on each element; either one missing is reported
                // with the included id.
                if (!db.Has(ValueSetSql, valueSet.valueSet_id) || !db.Has(ValueSetSql, included.valueSet_id)) throw Custom(InvalidValueSet, included.valueSet_id);
                // A set cannot include itself; this is reported as ValueSetAlreadyIncluded.
                if (included.valueSet_id == valueSet.valueSet_id) throw Custom(ValueSetAlreadyIncluded, included.valueSet_id);
                // Exec is handed ValueSetAlreadyIncluded and the included id along with the
                // insert.
                db.Exec(ValueSetAlreadyIncluded, included.valueSet_id, "insert into value_set_include values (@p0, @p1)", valueSet.valueSet_id, included.valueSet_id);
            }
        }

        /// <summary>
        /// Checks the domain by name, then the value set, then a non-empty context, before
        /// inserting the binding row.
        /// </summary>
        private static void Bind(Db db, ValueSetDescriptor valueSet, string vocabularyDomain, string context)
        {
            if (!db.Has("select 1 from vocabulary_domain where name = @p0", vocabularyDomain)) throw Custom(InvalidVocabularyDomain, vocabularyDomain);
            if (!db.Has(ValueSetSql, valueSet.valueSet_id)) throw Custom(InvalidValueSet, valueSet.valueSet_id);
            // An empty or null context is reported with the domain name, not the context.
            if (string.IsNullOrEmpty(context)) throw Custom(InvalidVocabularyDomain_Context, vocabularyDomain);
            db.Exec(InvalidValueSet_Domain_Context, vocabularyDomain + " " + context, "insert into value_set_domain values (@p0, @p1, @p2)",
                valueSet.valueSet_id, vocabularyDomain, context);
        }
    }
}
