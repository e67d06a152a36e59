/*
 * Declares the WCF service contract for inserting, updating and deleting associations. Each call
 * takes a list, so several associations travel in one request, and failures reach the client
 * through the declared fault types.
 */
using System;
using System.Collections.Generic;
using MinoTia.EVS.CTSVAPI;
using System.ServiceModel;
using MinoTia.EVS.CTSEdit;

namespace MinoTia.EVS.CTSEdit
{
    /// <summary>
    /// Shares its contract namespace with ICTSEditCodeSytem and ICTSEditConcept.
    /// </summary>
    [ServiceContract (Namespace="urn://MinoTia.org/CTSVocabularyEdit")]
    public interface ICTSEditAssociation
    {
        /// <summary>
        /// Each AssociationFullDescription pairs the Association, named by its relationship code
        /// and code system ID, with its symmetry, transitivity and reverse-code attributes.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void InsertAssociation(List<AssociationFullDescription> associationDescriptionList);

        /// <summary>
        /// Unlike insert and delete, this operation also declares UnexpectedNumberOfAttributes as a
        /// fault.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void UpdateAssociation(List<AssociationFullDescription> associationList);

        /// <summary>
        /// Takes bare Association values, meaning a relationship code and a code system ID, with no
        /// attributes.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteAssociation(List<Association> associationsList);
    }

}
