/*
 * Maintains maps between a source and a target code system, together with each map's entries,
 * which pair a source code with a target code. Inputs are only checked with Given, so a null
 * becomes UnexpectedError; all database work runs in one Call transaction. An entry is keyed by
 * map name, source code and target code through the shared EntryKeySql suffix. On insert, an entry
 * takes the code system ids from its map row.
 */
using MinoTia.EVS.CTSVAPI;
using static MinoTia.EVS.CTSEdit.ExceptionType;

namespace MinoTia.EVS.CTSEdit
{
    /** Implements ICTSMapping */
    public class CTSMapping : EditService, ICTSMapping
    {
        /// <summary>
        /// Checks whether a map exists by its name, which is how maps are addressed throughout.
        /// </summary>
        private const string MapSql = "select 1 from map where name = @p0";
        private const string EntryKeySql = " where map_name = @p0 and source_code = @p1 and target_code = @p2";

        public void InsertMap(MapInfo map)
        {
            Given(map);
            Call(db =>
            {
                // Given checks only the map object, so a null or empty name is caught here; a name
                // already in use is also InvalidMapName.
                if (string.IsNullOrEmpty(map.mapName) || db.Has(MapSql, map.mapName)) throw Custom(InvalidMapName, map.mapName);
                // Any failure of the insert is reported as InvalidCodeSystem_ID with both code
                // system ids as the detail.
                db.Exec(InvalidCodeSystem_ID, map.sourceCodeSystem_id + " " + map.targetCodeSystem_id, "insert into map values (@p0, @p1, @p2, @p3, @p4, @p5)",
                    map.mapName, map.sourceCodeSystem_id, map.sourceCodeSystem_version, map.targetCodeSystem_id, map.targetCodeSystem_version, map.description);
            });
        }

        /** The entries follow the new name (on update cascade) */
        public void UpdateMap(string oldMapName, string mapName, string sourceCsVersion, string targetCSVersion, string Description)
        {
            Given(oldMapName, mapName);
            Call(db =>
            {
                // The old name must exist; Given excludes a null new name, and this line rejects
                // an empty one.
                if (!db.Has(MapSql, oldMapName)) throw Custom(UnknownMapName, oldMapName);
                if (mapName == "") throw Custom(InvalidMapName, mapName);
                // Versions and description are overwritten, null included; any failure of the
                // update is reported as InvalidMapName under the new name.
                db.Exec(InvalidMapName, mapName, "update map set name = @p1, source_version = @p2, target_version = @p3, description = @p4 where name = @p0",
                    oldMapName, mapName, sourceCsVersion, targetCSVersion, Description);
            });
        }

        public void DeleteMap(string mapName, bool cascade)
        {
            Given(mapName);
            Call(db =>
            {
                if (!db.Has(MapSql, mapName)) throw Custom(UnknownMapName, mapName);
                // Without cascade, a map that still has entries faults; with cascade, the delete
                // runs, and a failure of it reaches Call as UnexpectedError.
                if (!cascade && db.Has("select 1 from map_entry where map_name = @p0", mapName)) throw Custom(DeleteMapWithEntry, mapName);
                db.Exec("delete from map where name = @p0", mapName);
            });
        }

        /** Concepts of the map's source and target code systems (foreign keys) */
        public void InsertMapEntry(ListOfMapEntry mapEntryList)
        {
            Given(mapEntryList);
            Call(db =>
            {
                foreach (var entry in mapEntryList)
                {
                    var key = entry.entryKey;
                    // Loads the map's code system ids so that the entry row can carry them next to
                    // its codes.
                    var map = db.Rows("select source_code_system_id, target_code_system_id from map where name = @p0", key.mapName);
                    if (map.Count == 0) throw Custom(UnknownMapName, key.mapName);
                    // An existing key is detected before the insert, so it gets
                    // DuplicateMappedConcept instead of InvalidMapEntry.
                    if (db.Has("select 1 from map_entry" + EntryKeySql, key.mapName, key.sourceConcept_code, key.targetConcept_code)) throw Custom(DuplicateMappedConcept, Name(key));
                    // This is a positional insert of map name, source code system, source code,
                    // target code system, target code and quality; any failure becomes
                    // InvalidMapEntry.
                    db.Exec(InvalidMapEntry, Name(key), "insert into map_entry values (@p0, @p1, @p2, @p3, @p4, @p5)",
                        key.mapName, map[0][0], key.sourceConcept_code, map[0][1], key.targetConcept_code, entry.quality);
                }
            });
        }

        public void UpdateMapEntry(MapEntryKey entryKey, string newQuality)
        {
            Given(entryKey);
            // newQuality binds to @p3 after the three key values; an unknown entry changes no row,
            // so Must faults with InvalidMapEntry.
            Call(db => db.Must(InvalidMapEntry, Name(entryKey),
                "update map_entry set quality = @p3" + EntryKeySql, entryKey.mapName, entryKey.sourceConcept_code, entryKey.targetConcept_code, newQuality));
        }

        public void DeleteMapEntry(ListOfmapEntryKey entryKey)
        {
            Given(entryKey);
            Call(db =>
            {
                // Every key must delete a row; if one does not, the fault leaves the whole batch
                // uncommitted.
                foreach (var key in entryKey)
                    db.Must(InvalidMapEntry, Name(key),
                        "delete from map_entry" + EntryKeySql, key.mapName, key.sourceConcept_code, key.targetConcept_code);
            });
        }

        /// <summary>
        /// Builds the fault detail, for example "m1 A B" for map "m1", source code "A" and target
        /// code "B".
        /// </summary>
        private static string Name(MapEntryKey key)
        {
            return key.mapName + " " + key.sourceConcept_code + " " + key.targetConcept_code;
        }
    }
}
