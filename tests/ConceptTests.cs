/*
 * Exercises CTSEditConcept on seeded concepts: inserting concepts and their properties,
 * designations and relationships, updating status, properties and designations, and deleting. The
 * helpers build one-element property, designation and relationship lists for concept A, leaving a
 * list null when no item is given.
 */
using MinoTia.EVS.CTSEdit;
using MinoTia.EVS.CTSVAPI;
using Xunit;
using static MinoTia.EVS.CTSEdit.ExceptionType;

public class ConceptTests : DbTest
{
    private readonly CTSEditConcept service = new CTSEditConcept();

    public ConceptTests() { Seed(); }

    /// <summary>
    /// property_code defaults to "definition", and language and mime type default to null.
    /// </summary>
    private static ConceptProperty Property(string value, string language = null, string mimeType = null, string code = "definition")
    {
        return new ConceptProperty { property_code = code, property_value = value, language_code = language, mimeType_code = mimeType };
    }

    private static ConceptDesignation Designation(string text, bool isPreferred = false, string language = "fr")
    {
        return new ConceptDesignation { designation = text, language_code = language, isPreferred = isPreferred };
    }

    /// <summary>
    /// Adds the given parts to the existing concept A (false means not new); relation defaults to
    /// isA.
    /// </summary>
    private void Add(ConceptProperty property = null, ConceptDesignation designation = null, string target = null, string relation = "isA")
    {
        service.InsertConceptOrAttribute(L(new CompleteCodedConceptDescription { concept_id = Id("A"), properties = property == null ? null : L(property),
            designations = designation == null ? null : L(designation),
            relationships = target == null ? null : L(new ConceptRelationship { relationship_code = relation, target_code = target }) }), L(false));
    }

    [Fact]
    public void InsertStoresConceptsThenAddsToOne()
    {
        // The seed holds four active concepts.
        Assert.Equal(4, Count("concept where status = 'active'"));
        // One property, one designation and a relationship to C are added to A; the counts include
        // A's seeded property and designation.
        Add(Property("more", "fr", "text/plain"), Designation("A fr"), "C");
        Assert.Equal(2, Count("concept_property where concept_code = 'A'"));
        Assert.Equal(2, Count("concept_designation where concept_code = 'A'"));
        Assert.Equal(3, Count("concept_relationship"));
    }

    [Fact]
    public void InsertConceptFaults()
    {
        // Code system "9" is unknown, A already exists, and Z is not stored, so it cannot take
        // attributes (false).
        Fails(ConceptCannotBeInserted, () => service.InsertConceptOrAttribute(L(Concept("A", null, "9")), L(true)));
        Fails(ConceptAlreadyExist, () => service.InsertConceptOrAttribute(L(Concept("A")), L(true)));
        Fails(ConceptCannotBeInserted, () => service.InsertConceptOrAttribute(L(Concept("Z")), L(false)));
    }

    [Fact]
    public void InsertAttributeFaults()
    {
        // Each case breaks one rule: unknown property, language or mime type; empty text or
        // language; a second preferred designation next to A's seeded one; an undefined relation;
        // or an unknown target.
        Fails(PropertyNoMatchInCodingScheme, () => Add(Property("v", null, null, "none")));
        Fails(LanguageNoMatchInCodingScheme, () => Add(Property("v", "de")));
        Fails(RepresentationalFormNoMatchInCodingScheme, () => Add(Property("v", null, "text/html")));
        Fails(EmptyDesignation, () => Add(null, Designation("")));
        Fails(EmptyLanguageForDesignation, () => Add(null, Designation("t", false, "")));
        Fails(CannotBeTwoDesinationWithIsPreferedSetToTrue, () => Add(null, Designation("t", true)));
        Fails(NoConceptRelationDefinitionForCS, () => Add(null, null, "B", "partOf"));
        Fails(CannotInsertConceptAssociationsToCMultiAttrib, () => Add(null, null, "Z"));
    }

    [Fact]
    public void UpdateSetsStatus()
    {
        service.UpdateConcept(L(Id("A")), L("retired"));
        Assert.Equal(1, Count("concept where code = 'A' and status = 'retired'"));
        Fails(CannotUpdateConcept, () => service.UpdateConcept(L(Id("Z")), L("retired")));
    }

    [Fact]
    public void UpdatePropertyReplacesTheOneMatch()
    {
        // The old property matches A's one "about A" and is replaced by "new" in "fr".
        service.UpdateConceptProperty(L(Id("A")), L(L(Property("about A"))), L(L(Property("new", "fr"))));
        Assert.Equal(1, Count("concept_property where concept_code = 'A' and property_value = 'new' and language_code = 'fr'"));
        var old = L(L(Property("new")));
        Fails(PropertyValueThatYouWantToUpdateIsNull, () => service.UpdateConceptProperty(L(Id("A")), old, L(L(Property(null)))));
        // Two new lists against one old list gives the parameters fault; one empty new list gives
        // the attributes fault.
        Throws<UnexpectedNumberOfParametersSupplied>(() => service.UpdateConceptProperty(L(Id("A")), old, L(L<ConceptProperty>(), null)));
        Throws<UnexpectedNumberOfAttributes>(() => service.UpdateConceptProperty(L(Id("A")), old, L(L<ConceptProperty>())));
        Add(Property("other"));
        // After "other" is added, a null value matches two properties, so no single one can be
        // picked.
        Fails(CannotBeIdentifiedAUniquePropertyOrDesignation, () => service.UpdateConceptProperty(L(Id("A")), L(L(Property(null))), L(L(Property("v")))));
    }

    [Fact]
    public void UpdateDesignationReplacesTheOneMatch()
    {
        Add(null, Designation("A fr"));
        service.UpdateConceptDesignation(L(Id("A")), L(L(Designation("A fr"))), L(L(Designation("A neu"))));
        Assert.Equal(1, Count("concept_designation where concept_code = 'A' and designation = 'A neu'"));
        // Making the only designation preferred collides with A's preferred "A term".
        Fails(CannotBeTwoDesinationWithIsPreferedSetToTrue, () => service.UpdateConceptDesignation(L(Id("A")), L(L(Designation("A neu"))), L(L(Designation("A neu", true)))));
    }

    [Fact]
    public void DeleteRemovesConceptWithAllItHolds()
    {
        // Deleting C also removes its properties and its outgoing relationships.
        service.DeleteConcept(L(Id("C")));
        Assert.Equal(0, Count("concept where code = 'C'") + Count("concept_property where concept_code = 'C'") + Count("concept_relationship where source_code = 'C'"));
        // A is a relationship target (B isA A), so its delete faults.
        Fails(CannotDeleteConcept, () => service.DeleteConcept(L(Id("A"))));
    }

    [Fact]
    public void DeletePropertyAndDesignationByMatch()
    {
        Add(Property("other"));
        // Matches both properties, so it faults as not unique; a match on value removes just one.
        Fails(CannotBeIdentifiedAUniquePropertyOrDesignation, () => service.DeleteConceptProperty(L(Id("A")), L(L(Property(null)))));
        service.DeleteConceptProperty(L(Id("A")), L(L(Property("other"))));
        Assert.Equal(1, Count("concept_property where concept_code = 'A'"));
        // A property that is already deleted faults.
        Fails(CannotDeleteConceptProperties, () => service.DeleteConceptProperty(L(Id("A")), L(L(Property("other")))));
        // The preferred seeded designation is matched with a null language.
        service.DeleteConceptDesignation(L(Id("A")), L(L(Designation("A term", true, null))));
        Assert.Equal(0, Count("concept_designation where concept_code = 'A'"));
    }

    [Fact]
    public void DeleteAssociationRemovesRelationship()
    {
        var isA = new ConceptRelationship { relationship_code = "isA", target_code = "A" };
        service.DeleteConceptAssociation(L(Id("B")), L(L(isA)));
        Assert.Equal(0, Count("concept_relationship where source_code = 'B'"));
        // Deleting the same relationship twice faults.
        Fails(CannotDeleteRelationOfAConcept, () => service.DeleteConceptAssociation(L(Id("B")), L(L(isA))));
    }
}
