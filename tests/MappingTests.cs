/*
 * Tests the CTSMapping service against the seeded database. Each test starts with map "m" from
 * code system 1.2 to 1.3, holding one entry A→X of quality "exact". Tests check stored rows with
 * Count or the expected fault type with Fails. They also check that a concept or code system a map
 * refers to cannot be deleted.
 */
using MinoTia.EVS.CTSEdit;
using MinoTia.EVS.CTSVAPI;
using Xunit;
using static MinoTia.EVS.CTSEdit.ExceptionType;

public class MappingTests : DbTest
{
    private readonly CTSMapping service = new CTSMapping();

    public MappingTests()
    {
        Seed();
        // Seed must run first: InsertMap rejects unknown code systems, as the "9" case in
        // InsertFaults shows.
        service.InsertMap(new MapInfo { mapName = "m", sourceCodeSystem_id = CS, targetCodeSystem_id = CS2 });
        service.InsertMapEntry(new ListOfMapEntry { new MapEntry { entryKey = Key("A", "X"), quality = "exact" } });
    }

    private static MapEntryKey Key(string source, string target, string map = "m")
    {
        return new MapEntryKey { mapName = map, sourceConcept_code = source, targetConcept_code = target };
    }

    [Fact]
    public void InsertMapAndEntryStoreThem()
    {
        Assert.Equal(1, Count("map where source_code_system_id = @p0 and target_code_system_id = @p1", CS, CS2));
        Assert.Equal(1, Count("map_entry where map_name = 'm' and source_code = 'A' and target_code = 'X' and quality = 'exact'"));
    }

    [Fact]
    public void InsertFaults()
    {
        // Faults in order: the name "m" is taken, source system "9" does not exist, map "n" does
        // not exist, X is not a concept of source system 1.2, and A→X repeats the constructor's
        // entry.
        Fails(InvalidMapName, () => service.InsertMap(new MapInfo { mapName = "m", sourceCodeSystem_id = CS, targetCodeSystem_id = CS2 }));
        Fails(InvalidCodeSystem_ID, () => service.InsertMap(new MapInfo { mapName = "n", sourceCodeSystem_id = "9", targetCodeSystem_id = CS2 }));
        Fails(UnknownMapName, () => service.InsertMapEntry(new ListOfMapEntry { new MapEntry { entryKey = Key("B", "X", "n") } }));
        Fails(InvalidMapEntry, () => service.InsertMapEntry(new ListOfMapEntry { new MapEntry { entryKey = Key("X", "X") } }));
        Fails(DuplicateMappedConcept, () => service.InsertMapEntry(new ListOfMapEntry { new MapEntry { entryKey = Key("A", "X") } }));
    }

    [Fact]
    public void UpdateMapRenamesItWithItsEntries()
    {
        // The arguments are the old name, the new name, the source version, the target version and
        // the description, as the next assertion confirms.
        service.UpdateMap("m", "n", "2", "3", "new");
        Assert.Equal(1, Count("map where name = 'n' and source_version = '2' and target_version = '3' and description = 'new'"));
        // The entry follows the rename, so afterwards "m" is unknown and an empty new name is
        // rejected.
        Assert.Equal(1, Count("map_entry where map_name = 'n'"));
        Fails(UnknownMapName, () => service.UpdateMap("m", "o", null, null, null));
        Fails(InvalidMapName, () => service.UpdateMap("n", "", null, null, null));
    }

    [Fact]
    public void DeleteMapTakesEntriesOnlyWithCascade()
    {
        // Without the cascade flag, a map that still has entries cannot be deleted; with it, the
        // map and its entry go together.
        Fails(DeleteMapWithEntry, () => service.DeleteMap("m", false));
        service.DeleteMap("m", true);
        Assert.Equal(0, Count("map") + Count("map_entry"));
    }

    [Fact]
    public void UpdateAndDeleteEntry()
    {
        service.UpdateMapEntry(Key("A", "X"), "broad");
        Assert.Equal(1, Count("map_entry where quality = 'broad'"));
        service.DeleteMapEntry(new ListOfmapEntryKey { Key("A", "X") });
        Assert.Equal(0, Count("map_entry"));
        // The key was just deleted, so a second delete finds no entry.
        Fails(InvalidMapEntry, () => service.DeleteMapEntry(new ListOfmapEntryKey { Key("A", "X") }));
    }

    [Fact]
    public void MappedConceptAndCodeSystemStay()
    {
        // X is the target of entry A→X, and 1.2 is the map's source system.
        Fails(CannotDeleteConcept, () => new CTSEditConcept().DeleteConcept(L(Id("X", CS2))));
        Fails(CodingSchemeCannotBeDeleted, () => new CTSEditCodeSytem().DeleteCodeSystem(L(CS)));
    }
}
