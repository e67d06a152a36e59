/*
 * Numbers the error kinds that CustomException carries to clients in its Type member.
 * CustomException.Text turns some of them into a fixed message and gives every other one the
 * default text "Unexpected error!".
 */
namespace MinoTia.EVS.CTSEdit
{
    /** Kinds of errors reported to the client through CustomException */
    public enum ExceptionType
    {
        /// <summary>
        /// Values are explicit and start at 10, so inserting or reordering members leaves the
        /// existing numbers unchanged.
        /// </summary>
        CodingSchemeAlreadyExists = 10,
        CodingSchemeIDNotInACorrectFormat = 11,
        CodingSchemeCannotBeInserted = 12,
        RelationForCodingSchemeCannotBeInserted = 13,
        CodingSchemeCannotBeDeleted = 14,
        CodingSchemeRelationCannotBeDeleted = 15,
        CodingSchemeAttributeCannotBeDeleted = 16,
        UpdateCodingSchemeAttributesFailed = 17,
        InsertCodingSchemeAttributesFailed = 18,
        DuplicateCodingSchemeAttribute = 19,
        /// <summary>
        /// CannotUpdateCodingScheme has no case in CustomException.Text, so its Text is "Unexpected
        /// error!" unless Text is set.
        /// </summary>
        CannotUpdateCodingScheme = 20,
        ConceptCannotBeInserted = 21,
        CannotDeleteConcept = 22,
        CannotDeleteConceptProperties = 23,
        PropertyNoMatchInCodingScheme = 24,
        LanguageNoMatchInCodingScheme = 25,
        RepresentationalFormNoMatchInCodingScheme = 26,
        CannotUpdateConceptProperty = 27,
        CannotInsertConceptProperty = 28,
        CannotDeleteRelationOfAConcept = 29,
        CannotInsertConceptAssociationsToCMultiAttrib = 30,
        /// <summary>
        /// No member has the value 31.
        /// </summary>
        NoConceptRelationDefinitionForCS = 32,
        NoRelationForCodingSchemeHasBeenDefined = 33,
        AssociationCannotBeInserted = 34,
        AssociationCannotBeUpdated = 35,
        AssociationCannotBeDeleted = 36,
        CannotUpdateConcept = 37,
        CannotBeTwoDesinationWithIsPreferedSetToTrue = 38,
        CannotBeIdentifiedAUniquePropertyOrDesignation = 39,
        /// <summary>
        /// From here through ConceptAlreadyExist, only PropertyValueThatYouWantToUpdateIsNull has
        /// its own Text. For example, a CustomException built with InvalidMapName reports
        /// "Unexpected error!".
        /// </summary>
        InvalidVocabularyDomain = 40,
        InvalidValueSet_ID = 41,
        InvalidValueSet_Name = 42,
        InvalidCodeSystem_ID = 43,
        InvalidConceptCode = 44,
        InvalidNativeRelation = 45,
        /// <summary>
        /// Values 46 and 47 are unused, as is 53 further down.
        /// </summary>
        InvalidVocabularyDomain_Context = 48,
        InvalidValueSet = 49,
        InvalidValueSet_Domain_Context = 50,
        ValueSetAlreadyIncluded = 51,
        PropertyValueThatYouWantToUpdateIsNull = 52,
        InvalidRelation = 54,
        InvalidAssociation = 55,
        InvalidMapName = 56,
        DeleteMapWithEntry = 57,
        UnknownMapName = 58,
        DuplicateMappedConcept = 59,
        InvalidMapEntry = 60,
        EmptyLanguageForDesignation = 61,
        EmptyDesignation = 62,
        ConceptAlreadyExist = 63
    }
}
