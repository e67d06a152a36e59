/*
 * Tests EditValueSet and the binding of value sets to vocabulary domains, on top of the seeded
 * code systems. The constructor builds the fixture in dependency order: domain D first, then value
 * sets v1 and v2, then v1's head code and its inclusion of v2, then v2's binding. Each test checks
 * the stored rows, the fault an invalid call raises, or what ReExpandValueSet writes to
 * value_set_expansion.
 */
using MinoTia.EVS.CTSEdit;
using MinoTia.EVS.CTSMAPI;
using Xunit;
using static MinoTia.EVS.CTSEdit.ExceptionType;

/** v1 holds head code B of 1.2 and includes v2, all codes of 1.3; v2 is bound to domain D in context c */
public class ValueSetTests : DbTest
{
    private readonly EditValueSet service = new EditValueSet();
    private static readonly ValueSetDescriptor V1 = Set("v1"), V2 = Set("v2"), V3 = Set("v3");

    public ValueSetTests()
    {
        Seed();
        // The lists are names, descriptions and restricted domains, matched by position; "" for
        // the restricted domain is stored as null.
        new EditVocabularyDomain().Insert(L("D"), L(""), L(""));
        // The lists are matched by position: v1 is based on no code system and has all_codes
        // false, while v2 takes all codes of 1.3. Both get expression "e" and description "d".
        service.InsertValueSet(L(V1, V2), L("", CS2), L(false, true), L("e", "e"), L("d", "d"));
        service.InsertValueSet_CodeReferece(V1, L(Code("B")), L(true));
        service.InsertValueSet_ValueSetReferece(V1, Include("v2"));
        service.InsertVocabularyDomain_ValueSet(L(V2), L("D"), L("c"));
    }

    /// <summary>
    /// Set("v1", "x") differs from V1 only in its name, so InsertFaults shows that a repeated id is
    /// refused whatever the name.
    /// </summary>
    private static ValueSetDescriptor Set(string id, string name = null) { return new ValueSetDescriptor { valueSet_id = id, valueSet_name = name ?? id + " name" }; }

    private static ValueSetCodeReference Code(string code, string codeSystem = CS) { return new ValueSetCodeReference { codeSystem_id = codeSystem, concept_code = code }; }

    private static System.Collections.Generic.List<ValueSetConstructor> Include(string id) { return L(new ValueSetConstructor { valueSet_id = id }); }

    private void Insert(ValueSetDescriptor valueSet, string basedOn = "") { service.InsertValueSet(L(valueSet), L(basedOn), L(false), L(""), L("")); }

    [Fact]
    public void InsertsStoreValueSetsCodesInclusionsAndBindings()
    {
        Assert.Equal(1, Count("value_set where id = 'v2' and based_on_code_system_id = @p0 and all_codes", CS2));
        Assert.Equal(1, Count("value_set_code where value_set_id = 'v1' and concept_code = 'B' and is_head_code"));
        Assert.Equal(1, Count("value_set_include where value_set_id = 'v1' and included_value_set_id = 'v2'"));
        Assert.Equal(1, Count("value_set_domain where value_set_id = 'v2' and vocabulary_domain = 'D' and context = 'c'"));
    }

    [Fact]
    public void InsertFaults()
    {
        Fails(InvalidValueSet_ID, () => Insert(Set("v1", "x")));
        Fails(InvalidCodeSystem_ID, () => Insert(V3, "9"));
        // The description list is empty while the others hold one item; this surfaces as
        // UnexpectedError, not as a CustomException.
        Throws<UnexpectedError>(() => service.InsertValueSet(L(V3), L(""), L(false), L(""), L<string>()));
        // Z is not a concept of 1.2.
        Fails(InvalidConceptCode, () => service.InsertValueSet_CodeReferece(V1, L(Code("Z")), L(false)));
        // A value set including itself is rejected.
        Fails(ValueSetAlreadyIncluded, () => service.InsertValueSet_ValueSetReferece(V1, Include("v1")));
        // An empty context is rejected, and repeating the constructor's binding of v2 to D in
        // context c is refused.
        Fails(InvalidVocabularyDomain_Context, () => service.InsertVocabularyDomain_ValueSet(L(V1), L("D"), L("")));
        Fails(InvalidValueSet_Domain_Context, () => service.InsertVocabularyDomain_ValueSet(L(V2), L("D"), L("c")));
    }

    [Fact]
    public void UpdateValueSetSetsNameExpressionAndDescription()
    {
        // The set is found by id; its name comes from the descriptor.
        service.UpdateValueSet(L(Set("v1", "new")), L("e2"), L("d2"));
        Assert.Equal(1, Count("value_set where name = 'new' and defining_expression = 'e2' and description = 'd2'"));
        // v3 was never inserted, and this yields UnexpectedError.
        Throws<UnexpectedError>(() => service.UpdateValueSet(L(V3), L("e"), L("d")));
    }

    [Fact]
    public void UpdatesReplaceCodesInclusionsAndBindings()
    {
        // A and C are stored as non-head codes of v1.
        service.UpdateValueSet_CodeReference(V1, L(Code("A"), Code("C")), L(false, false));
        Assert.Equal(2, Count("value_set_code where value_set_id = 'v1' and not is_head_code"));
        service.UpdateValueSet_ValueSetReference(V2, Include("v1"));
        // Two rows means the constructor's v1→v2 row stays and v2→v1 is added.
        Assert.Equal(2, Count("value_set_include"));
        // The arguments are the new sets, domains and contexts, then the old sets and contexts, so
        // the binding moves from v2/c to v1/c2. The product on the next line is 1 only when
        // exactly one binding remains and it is v1/c2.
        service.UpdateVocabularyDomain_ValueSet(L(V1), L("D"), L("c2"), L(V2), L("c"));
        Assert.Equal(1, Count("value_set_domain where value_set_id = 'v1' and context = 'c2'") * Count("value_set_domain"));
        // The old binding v2/c no longer exists.
        Fails(InvalidValueSet_Domain_Context, () => service.UpdateVocabularyDomain_ValueSet(L(V1), L("D"), L("c3"), L(V2), L("c")));
    }

    [Fact]
    public void DeletesRemoveCodesInclusionsAndBindings()
    {
        service.DeleteValueSet_CodeReference(V1, L("B"));
        service.DeleteValueSet_ValueSetReference(V1, Include("v2"));
        service.DeleteVocabularyDomain_ValueSet(L(V2), L("D"), L("c"));
        Assert.Equal(0, Count("value_set_code") + Count("value_set_include") + Count("value_set_domain"));
        // B was just removed, so deleting it again raises InvalidConceptCode.
        Fails(InvalidConceptCode, () => service.DeleteValueSet_CodeReference(V1, L("B")));
    }

    [Fact]
    public void DeleteValueSetTakesAllItHolds()
    {
        // v1 includes v2, so v2 cannot be deleted alone; deleting both in one call succeeds.
        Fails(InvalidValueSet, () => service.DeleteValueSet(L(V2)));
        // Expanding first creates expansion rows, so the final count also shows that they are
        // removed.
        service.ReExpandValueSet("v1");
        service.DeleteValueSet(L(V1, V2));
        Assert.Equal(0, Count("value_set") + Count("value_set_code") + Count("value_set_domain") + Count("value_set_expansion"));
        Fails(InvalidValueSet_ID, () => service.DeleteValueSet(L(V1)));
    }

    [Fact]
    public void ReExpandStoresHeadCodeDescendantsAndIncludedSets()
    {
        // This makes v1 and v2 include each other, and expansion still ends.
        service.InsertValueSet_ValueSetReferece(V2, Include("v1"));
        service.ReExpandValueSet("v1");
        // Running twice still leaves three rows, not six, so a new expansion replaces the previous
        // one.
        service.ReExpandValueSet("v1");
        // B is the head code, C is B's child by isA, and X comes from v2 as all codes of 1.3; A,
        // B's parent, is not included.
        Assert.Equal(3, Count("value_set_expansion where value_set_id = 'v1' and concept_code in ('B', 'C', 'X')"));
        Assert.Equal(3, Count("value_set_expansion"));
        Fails(InvalidValueSet_ID, () => service.ReExpandValueSet("v3"));
    }

    [Fact]
    public void ReferencedConceptCodeSystemAndDomainStay()
    {
        // B is a code of v1, 1.3 is v2's basis, and D is bound to v2; deleting the domain raises
        // UnexpectedError.
        Fails(CannotDeleteConcept, () => new CTSEditConcept().DeleteConcept(L(Id("B"))));
        Fails(CodingSchemeCannotBeDeleted, () => new CTSEditCodeSytem().DeleteCodeSystem(L(CS2)));
        Throws<UnexpectedError>(() => new EditVocabularyDomain().Delete(L("D")));
    }
}
