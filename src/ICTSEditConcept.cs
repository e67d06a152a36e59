/*
 * Declares the WCF service contract for editing concepts. It covers inserting a concept or an
 * attribute of one, updating status, properties and designations, and deleting concepts,
 * properties, designations and relationships. Every operation except the insert takes a
 * List<ConceptId> first, and nested arguments hold an inner list for each outer entry. Fault types
 * are declared per operation. The insert and the two old-and-new update operations each declare
 * all six fault types defined in this namespace.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MinoTia.EVS.CTSVAPI;

namespace MinoTia.EVS.CTSEdit
{
    /// <summary>
    /// Shares the contract namespace used by the association and code system contracts, so all
    /// three sets of operations sit under one namespace.
    /// </summary>
    [ServiceContract(Namespace = "urn://MinoTia.org/CTSVocabularyEdit")]
    public interface ICTSEditConcept
    {
        /// <summary>
        /// Mirrors InsertCodeSystemOrAttribute by taking a bool list beside the descriptions. Per
        /// the trailing note, a call adds either a whole concept or an attribute to an existing
        /// one. All six fault types are declared here.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedCorrespondenceBetweenValue), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfParametersSupplied), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void InsertConceptOrAttribute(List<CompleteCodedConceptDescription> concept, List<bool> isNew);  /** insert a wholy new concept or the a new attribute to an existing concept*/

        /// <summary>
        /// Changes only a status code. concept_id and conceptStatus_code are two flat lists, and
        /// there is no nested argument.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void UpdateConcept(List<ConceptId> concept_id, List<string> conceptStatus_code);

        /// <summary>
        /// As an example of the shape, concept_id [c1], propertiesOld [[p1]] and propertiesNew
        /// [[p2]] give one old inner list and one new inner list for c1. Six fault types are
        /// declared.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedCorrespondenceBetweenValue), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfParametersSupplied), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void UpdateConceptProperty(List<ConceptId> concept_id, List<List<ConceptProperty>> propertiesOld, List<List<ConceptProperty>> propertiesNew);

        /// <summary>
        /// Has the same argument shape and the same six fault types as UpdateConceptProperty,
        /// applied to designations instead of properties.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedCorrespondenceBetweenValue), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfParametersSupplied), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void UpdateConceptDesignation(List<ConceptId> concept_id, List<List<ConceptDesignation>> designationsOld, List<List<ConceptDesignation>> designationsNew);

        /// <summary>
        /// Takes only the ConceptId list. It declares four fault types, and neither
        /// UnexpectedCorrespondenceBetweenValue nor UnexpectedNumberOfParametersSupplied, unlike
        /// the update operations.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteConcept(List<ConceptId> concept_id);

        /// <summary>
        /// Like DeleteConceptDesignation below, this takes an inner list per ConceptId entry and
        /// declares four faults, with no correspondence or parameter-count fault.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteConceptProperty(List<ConceptId> concept_id, List<List<ConceptProperty>> properties);

        /// <summary>
        /// Declares the same four fault types as DeleteConceptProperty.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteConceptDesignation(List<ConceptId> concept_id, List<List<ConceptDesignation>> designations);

        /// <summary>
        /// Declares only three fault types and omits UnexpectedNumberOfAttributes, which the other
        /// concept delete operations in this contract declare.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteConceptAssociation(List<ConceptId> concept_id, List<List<ConceptRelationship>> relationships);
    }
}
