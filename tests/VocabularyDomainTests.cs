/*
 * Tests EditVocabularyDomain using two domains, where AdminGender restricts Gender. Insert, Udate
 * and Delete take lists of names, descriptions and restricted domains, matched by position, with
 * "" meaning none. The faults show which problems surface as CustomException types and which as
 * other fault details.
 */
using MinoTia.EVS.CTSEdit;
using Xunit;
using static MinoTia.EVS.CTSEdit.ExceptionType;

public class VocabularyDomainTests : DbTest
{
    private readonly EditVocabularyDomain service = new EditVocabularyDomain();

    public VocabularyDomainTests() { service.Insert(L("Gender", "AdminGender"), L("all", "administrative"), L("", "Gender")); }

    [Fact]
    public void InsertStoresDomainsOneRestrictingAnother()
    {
        Assert.Equal(1, Count("vocabulary_domain where name = 'Gender' and restricts_domain is null"));
        Assert.Equal(1, Count("vocabulary_domain where name = 'AdminGender' and restricts_domain = 'Gender'"));
    }

    [Fact]
    public void InsertFaults()
    {
        // Faults in order: an empty name, a restricted domain that does not exist, a third list
        // shorter than the others, and a null description list.
        Fails(InvalidVocabularyDomain, () => service.Insert(L(""), L("d"), L("")));
        Fails(InvalidVocabularyDomain, () => service.Insert(L("Other"), L("d"), L("None")));
        Throws<UnexpectedNumberOfAttributes>(() => service.Insert(L("Other"), L("d"), L<string>()));
        Throws<UnexpectedError>(() => service.Insert(L("Other"), null, L("")));
    }

    [Fact]
    public void UdateSetsDescriptionAndRestrictedDomain()
    {
        // Gender now restricts AdminGender, which in turn restricts Gender.
        service.Udate(L("Gender"), L("new"), L("AdminGender"));
        Assert.Equal(1, Count("vocabulary_domain where description = 'new' and restricts_domain = 'AdminGender'"));
        Throws<UnexpectedError>(() => service.Udate(L("None"), L("d"), L("")));
    }

    [Fact]
    public void DeleteRemovesOnlyUnrestrictedDomains()
    {
        // Gender alone fails because AdminGender restricts it; both in one call succeed, and once
        // they are gone, deleting again fails.
        Throws<UnexpectedError>(() => service.Delete(L("Gender")));
        service.Delete(L("AdminGender", "Gender"));
        Assert.Equal(0, Count("vocabulary_domain"));
        Throws<UnexpectedError>(() => service.Delete(L("Gender")));
    }
}
