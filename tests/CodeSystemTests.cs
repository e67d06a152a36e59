/*
 * Exercises CTSEditCodeSytem: inserting code systems and their attributes, updating and renaming
 * attributes, deleting, and one call through a real HTTP host. Only some tests call Seed, so the
 * others start from the base DbTest data.
 */
using System.ServiceModel;
using MinoTia.EVS.CTSEdit;
using MinoTia.EVS.CTSVAPI;
using Xunit;
using static MinoTia.EVS.CTSEdit.CodeSystemAttribute;
using static MinoTia.EVS.CTSEdit.ExceptionType;

public class CodeSystemTests : DbTest
{
    private readonly CTSEditCodeSytem service = new CTSEditCodeSytem();

    [Fact]
    public void InsertStoresCodeSystemThenAddsAttributes()
    {
        // The bool list gives a new code system (true) or attributes for a stored one (false), by
        // index.
        service.InsertCodeSystemOrAttribute(L(System(CS)), L(true));
        service.InsertCodeSystemOrAttribute(L(new CodeSystemInfo { codeSystem_id = CS, supportedProperties = L("note") }), L(false));
        Assert.Equal(1, Count("code_system where full_name = 'Test 1.2'"));
        // Eight attributes in all, including the added property "note".
        Assert.Equal(8, Count("code_system_attribute"));
    }

    [Fact]
    public void InsertFaultsStoreNothingOfTheCall()
    {
        service.InsertCodeSystemOrAttribute(L(System(CS)), L(true));
        Fails(CodingSchemeIDNotInACorrectFormat, () => service.InsertCodeSystemOrAttribute(L(System("1..2")), L(true)));
        // Two equal ids in one call fault; the count at the end shows the first "7" did not stay
        // stored either.
        Fails(CodingSchemeAlreadyExists, () => service.InsertCodeSystemOrAttribute(L(System("7"), System("7")), L(true, true)));
        // Adding attributes (false) to an unstored system "9" faults.
        Fails(InsertCodingSchemeAttributesFailed, () => service.InsertCodeSystemOrAttribute(L(System("9")), L(false)));
        Fails(DuplicateCodingSchemeAttribute, () => service.InsertCodeSystemOrAttribute(L(System(CS)), L(false)));
        // Two flags for one system is a length mismatch.
        Throws<UnexpectedCorrespondenceBetweenValue>(() => service.InsertCodeSystemOrAttribute(L(System("7")), L(true, true)));
        // A null list faults with the parameter name and the message "Parameter is null".
        var missing = Throws<NullMethodeParameterOrNoValueStored>(() => service.InsertCodeSystemOrAttribute(L(System("7")), null));
        Assert.Equal("isNew", missing.ParameterName);
        Assert.Equal("Parameter is null", missing.Message);
        Assert.Equal(1, Count("code_system"));
    }

    [Fact]
    public void UpdateSetsVersionDescriptionAndName()
    {
        service.InsertCodeSystemOrAttribute(L(System(CS)), L(true));
        service.UpdateCodeSystem(L(new CodeSystemIdAndVersions { codeSystem_id = CS, codeSystem_version = "2" }), L("new"), L("Renamed"));
        Assert.Equal(1, Count("code_system where version = '2' and description = 'new' and full_name = 'Renamed'"));
        Fails(CannotUpdateCodingScheme, () => service.UpdateCodeSystem(L(new CodeSystemIdAndVersions { codeSystem_id = "9" }), L("d"), L("n")));
        // An empty name list against one element gives UnexpectedNumberOfParametersSupplied.
        Throws<UnexpectedNumberOfParametersSupplied>(() => service.UpdateCodeSystem(L(new CodeSystemIdAndVersions()), L("d"), L<string>()));
    }

    [Fact]
    public void UpdateAttributeRenamesItWhereItIsUsed()
    {
        Seed();
        // Renames isA to kindOf, definition to def and en to english. The counts show the rename
        // reaches associations, relationships and properties that use those values.
        service.UpdateCodeSystemAttribute(L(CS), L(L(relation, property, language)), L(L("isA", "definition", "en")), L(L("kindOf", "def", "english")));
        Assert.Equal(1, Count("association where relation = 'kindOf'"));
        Assert.Equal(2, Count("concept_relationship where relation = 'kindOf'"));
        Assert.Equal(3, Count("concept_property where property_code = 'def' and language_code = 'english'"));
    }

    [Fact]
    public void UpdateAttributeFaults()
    {
        service.InsertCodeSystemOrAttribute(L(System(CS)), L(true));
        // Renaming "de", which is not stored, faults; renaming "fr" to "en", which exists, gives a
        // duplicate.
        Fails(UpdateCodingSchemeAttributesFailed, () => service.UpdateCodeSystemAttribute(L(CS), L(L(language)), L(L("de")), L(L("it"))));
        Fails(DuplicateCodingSchemeAttribute, () => service.UpdateCodeSystemAttribute(L(CS), L(L(language)), L(L("fr")), L(L("en"))));
    }

    [Fact]
    public void DeleteRemovesCodeSystemWithAllUnderIt()
    {
        Seed();
        service.DeleteCodeSystem(L(CS));
        // Attributes, associations and concepts of CS are all gone, while one code system from the
        // seed remains.
        Assert.Equal(0, Count("code_system_attribute where code_system_id = @p0", CS) + Count("association") + Count("concept where code_system_id = @p0", CS));
        Assert.Equal(1, Count("code_system"));
        // A second delete of the same id faults.
        Fails(CodingSchemeCannotBeDeleted, () => service.DeleteCodeSystem(L(CS)));
    }

    [Fact]
    public void DeleteAttributeRemovesOnlyUnusedValues()
    {
        Seed();
        // Unused values are removed, leaving 5 attributes. Values still in use (isA, definition)
        // and an unknown one ("none") fault.
        service.DeleteCodeSystemAttribute(L(CS), L(L(relationQualifier, mimeType)), L(L("q", "text/plain")));
        Assert.Equal(5, Count("code_system_attribute where code_system_id = @p0", CS));
        Fails(CodingSchemeRelationCannotBeDeleted, () => service.DeleteCodeSystemAttribute(L(CS), L(L(relation)), L(L("isA"))));
        Fails(CodingSchemeAttributeCannotBeDeleted, () => service.DeleteCodeSystemAttribute(L(CS), L(L(property)), L(L("definition"))));
        Fails(CodingSchemeAttributeCannotBeDeleted, () => service.DeleteCodeSystemAttribute(L(CS), L(L(relation)), L(L("none"))));
    }

    [Fact]
    public void HostServesTheContractsOverHttp()
    {
        // Opens the real hosts, so App.config needs baseAddress and the process must be allowed to
        // listen on it.
        var hosts = Program.Open();
        try
        {
            // hosts[0] is the code system host because of Program.Open's order.
            var factory = new ChannelFactory<ICTSEditCodeSytem>(Program.Binding(), new EndpointAddress(hosts[0].BaseAddresses[0]));
            factory.CreateChannel().InsertCodeSystemOrAttribute(L(System(CS)), L(true));
            factory.Close();
        }
        finally
        {
            // The hosts are closed even when the call fails, so the next opening of the same
            // address is not blocked.
            foreach (var host in hosts) host.Close();
        }
        Assert.Equal(1, Count("code_system"));
    }
}
