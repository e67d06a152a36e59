using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MinoTia.EVS.CTSVAPI
{
    /** A code system with the values of each CodeSystemAttribute kind */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "CodeSystemInfo")]
    [Serializable()]
    public class CodeSystemInfo
    {
        public string codeSystem_id;
        public string codeSystem_version;
        public string fullName;
        public string codeSystemDescription;
        public List<string> supportedLanguages;
        public List<string> supportedMimeTypes;
        public List<string> supportedProperties;
        public List<string> supportedRelationQualifiers;
        public List<string> supportedRelations;
    }

    /** A code system id with the version it gets */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "CodeSystemIdAndVersions")]
    [Serializable()]
    public class CodeSystemIdAndVersions
    {
        public string codeSystem_id;
        public string codeSystem_version;
    }

    /** A concept named by its code system and its code */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "ConceptId")]
    [Serializable()]
    public class ConceptId
    {
        public string codeSystem_id;
        public string concept_code;
    }

    /** A concept with its status, properties, designations and relationships */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "CompleteCodedConceptDescription")]
    [Serializable()]
    public class CompleteCodedConceptDescription
    {
        public ConceptId concept_id;
        public string conceptStatus_code;
        public List<ConceptProperty> properties;
        public List<ConceptDesignation> designations;
        public List<ConceptRelationship> relationships;
    }

    /** A property of a concept */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "ConceptProperty")]
    [Serializable()]
    public class ConceptProperty
    {
        public string property_code;
        public string property_value;
        public string language_code;
        public string mimeType_code;
    }

    /** A designation (term) of a concept */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "ConceptDesignation")]
    [Serializable()]
    public class ConceptDesignation
    {
        public string designation;
        public string language_code;
        public bool isPreferred;
    }

    /** A relationship to another concept of the same code system */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "ConceptRelationship")]
    [Serializable()]
    public class ConceptRelationship
    {
        public string relationship_code;
        public string target_code;
    }

    /** A map from a source code system to a target code system */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "MapInfo")]
    [Serializable()]
    public class MapInfo
    {
        public string mapName;
        public string sourceCodeSystem_id;
        public string sourceCodeSystem_version;
        public string targetCodeSystem_id;
        public string targetCodeSystem_version;
        public string description;
    }

    /** One (source concept, target concept) pair of a map */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "MapEntryKey")]
    [Serializable()]
    public class MapEntryKey
    {
        public string mapName;
        public string sourceConcept_code;
        public string targetConcept_code;
    }

    /** A map entry with its quality */
    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "MapEntry")]
    [Serializable()]
    public class MapEntry
    {
        public MapEntryKey entryKey;
        public string quality;
    }

    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "ListOfMapEntry")]
    [Serializable()]
    public class ListOfMapEntry : List<MapEntry> { }

    [XmlType(Namespace = "urn://MinoTia.org/CTSVAPI", TypeName = "ListOfmapEntryKey")]
    [Serializable()]
    public class ListOfmapEntryKey : List<MapEntryKey> { }
}
