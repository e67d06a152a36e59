/*
 * Exercises CTSEditAssociation against the seeded test database: insert, attribute update and
 * delete, each with its faults. xUnit makes a new instance for each test, so the constructor seeds
 * fresh data every time.
 */
using MinoTia.EVS.CTSEdit;
using Xunit;
using static MinoTia.EVS.CTSEdit.ExceptionType;

public class AssociationTests : DbTest
{
    private readonly CTSEditAssociation service = new CTSEditAssociation();

    public AssociationTests() { Seed(); }

    [Fact]
    public void InsertStoresAssociationWithAttributes()
    {
        // A new association stores as transitive and not symmetric, as the count asserts.
        service.InsertAssociation(L(Association(CS, "partOf")));
        Assert.Equal(1, Count("association where relation = 'partOf' and is_transitive and not is_symetric"));
    }

    [Fact]
    public void InsertFaults()
    {
        // An unknown code system "9", an undefined relation "none" and missing attributes each
        // produce their own fault. For missing attributes the fault names the parameter
        // "attributes".
        Fails(AssociationCannotBeInserted, () => service.InsertAssociation(L(Association("9", "isA"))));
        Fails(NoRelationForCodingSchemeHasBeenDefined, () => service.InsertAssociation(L(Association(CS, "none"))));
        Assert.Equal("attributes", Throws<NullMethodeParameterOrNoValueStored>(() => service.InsertAssociation(L(new AssociationFullDescription { association = new Association() }))).ParameterName);
    }

    [Fact]
    public void UpdateSetsAttributes()
    {
        var association = Association(CS, "isA");
        // Sets symmetric true and a reverse code; the count asserts that transitive then reads
        // false.
        association.attributes = new AssociationAttribute { IsSymetric = true, ReverseRelationShipCode = "hasA" };
        service.UpdateAssociation(L(association));
        Assert.Equal(1, Count("association where is_symetric and not is_transitive and reverse_relation = 'hasA'"));
        // partOf has not been inserted in this test, so updating it faults.
        Fails(AssociationCannotBeUpdated, () => service.UpdateAssociation(L(Association(CS, "partOf"))));
        // Null attributes give UnexpectedNumberOfAttributes, not the null-parameter fault seen on
        // insert.
        association.attributes = null;
        Throws<UnexpectedNumberOfAttributes>(() => service.UpdateAssociation(L(association)));
    }

    [Fact]
    public void DeleteRemovesOnlyUnusedAssociations()
    {
        service.InsertAssociation(L(Association(CS, "partOf")));
        service.DeleteAssociation(L(Association(CS, "partOf").association));
        Assert.Equal(0, Count("association where relation = 'partOf'"));
        // isA, from the seed, still has stored uses, so its delete faults; partOf had none and is
        // removed.
        Fails(AssociationCannotBeDeleted, () => service.DeleteAssociation(L(Association(CS, "isA").association)));
    }
}
