/*
 * Base class for the database-backed xUnit tests of the CTS edit services. Its constructor empties
 * the database, and its static helpers build request objects, count rows and unwrap service
 * faults. Parallel test runs are turned off for the whole assembly because every test class shares
 * one database and each constructor truncates it. Derived classes that need code systems and
 * concepts call Seed in their constructors, then add their own fixtures.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MinoTia.EVS.CTSEdit;
using MinoTia.EVS.CTSVAPI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/** Each test starts on an empty database; Seed fills two code systems: 1.2 with C isA B isA A, 1.3 with X */
public abstract class DbTest
{
    protected const string CS = "1.2", CS2 = "1.3";

    protected DbTest()
    {
        using (var db = new Db())
        {
            // The cascade clause extends the truncate to tables holding foreign keys to these
            // four, so rows such as map entries or value set codes from one test cannot reach the
            // next.
            db.Exec("truncate code_system, vocabulary_domain, value_set, map cascade");
            db.Commit();
        }
    }

    protected static List<T> L<T>(params T[] items) { return new List<T>(items); }

    /** Rows of "select 1 from " + from */
    protected static int Count(string from, params object[] args)
    {
        // The caller passes a table name plus an optional where clause, and args fill @p0, @p1 in
        // order. For example, Count("map where source_code_system_id = @p0", CS) counts the maps
        // whose source is 1.2.
        using (var db = new Db()) return db.Rows("select 1 from " + from, args).Count;
    }

    /// <summary>
    /// Service errors reach the client as FaultException&lt;T&gt;. Assert.Throws demands that exact
    /// type, so a fault with another detail type fails the test; Detail is returned for further
    /// checks.
    /// </summary>
    protected static T Throws<T>(Action call) { return Assert.Throws<FaultException<T>>(call).Detail; }

    protected static void Fails(ExceptionType type, Action call) { Assert.Equal(type, Throws<CustomException>(call).Type); }

    protected static CodeSystemInfo System(string id)
    {
        // The supported lists declare what the seeded data uses: language en, property definition
        // and relation isA.
        return new CodeSystemInfo { codeSystem_id = id, codeSystem_version = "1", fullName = "Test " + id, supportedLanguages = L("en", "fr"),
            supportedMimeTypes = L("text/plain"), supportedProperties = L("definition"), supportedRelationQualifiers = L("q"), supportedRelations = L("isA", "partOf") };
    }

    protected static AssociationFullDescription Association(string codeSystem, string relation)
    {
        return new AssociationFullDescription { association = new Association { CodeSystemID = codeSystem, RelationShipCode = relation }, attributes = new AssociationAttribute { IsTransitive = true } };
    }

    protected static ConceptId Id(string code, string codeSystem = CS) { return new ConceptId { codeSystem_id = codeSystem, concept_code = code }; }

    /// <summary>
    /// With no parent, relationships is left null rather than set to an empty list.
    /// </summary>
    protected static CompleteCodedConceptDescription Concept(string code, string parent = null, string codeSystem = CS)
    {
        return new CompleteCodedConceptDescription { concept_id = Id(code, codeSystem), conceptStatus_code = "active",
            properties = L(new ConceptProperty { property_code = "definition", property_value = "about " + code, language_code = "en" }),
            designations = L(new ConceptDesignation { designation = code + " term", language_code = "en", isPreferred = true }),
            relationships = parent == null ? null : L(new ConceptRelationship { relationship_code = "isA", target_code = parent }) };
    }

    protected static void Seed()
    {
        // The flag list is paired with the code systems by position, one flag for each.
        new CTSEditCodeSytem().InsertCodeSystemOrAttribute(L(System(CS), System(CS2)), L(true, true));
        new CTSEditAssociation().InsertAssociation(L(Association(CS, "isA")));
        // X goes into code system 1.3 without a parent.
        new CTSEditConcept().InsertConceptOrAttribute(L(Concept("C", "B"), Concept("B", "A"), Concept("A"), Concept("X", null, CS2)), L(true, true, true, true));
    }
}
