/*
 * Declares the WCF service contract for editing code systems and their attributes. It covers
 * inserting a code system or an attribute, updating descriptions and full names, changing or
 * deleting attribute values, and deleting whole code systems. Every operation takes lists, and
 * each nested List<List<...>> argument holds an inner list for each outer entry. Each operation
 * lists the fault types a client may receive as typed faults. A fault type thrown by the service
 * but not listed on the operation does not reach the client as that type.
 */
using System;
using System.Collections.Generic;
using MinoTia.EVS.CTSVAPI;
using System.ServiceModel;
using MinoTia.EVS.CTSEdit;

namespace MinoTia.EVS.CTSEdit
{
    /// <summary>
    /// Uses the same contract namespace as the association and concept contracts.
    /// </summary>
    [ServiceContract(Namespace = "urn://MinoTia.org/CTSVocabularyEdit")]
    public interface ICTSEditCodeSytem
    {
        /// <summary>
        /// This is the only operation in this contract that takes a bool list beside the data. The
        /// trailing note says a call inserts either a whole code system or a new attribute of an
        /// existing one.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedCorrespondenceBetweenValue), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void InsertCodeSystemOrAttribute(List<CodeSystemInfo> codeSystem, List<bool> isNew);   /** insert a wholy new codeSystem or the a new attribute to an existing coding scheme*/

        /// <summary>
        /// Declares six fault types, more than any other operation in this contract, including
        /// UnexpectedNumberOfParametersSupplied and UnexpectedCorrespondenceBetweenValue for its
        /// three list arguments.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedCorrespondenceBetweenValue), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfParametersSupplied), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void UpdateCodeSystem(List<CodeSystemIdAndVersions> codeSystem, List<string> codeSystemDescription, List<string> fullName);

        /* in case of update. oldValue is a string field containing the value of the oldValue of the attribute and newvalue is a string containing the new value of the attribute*/
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void UpdateCodeSystemAttribute(List<string> codeSystemID, List<List<CodeSystemAttribute>> attribute, List<List<string>> attributeOldValue, List<List<string>> attributeNewValue);

        /// <summary>
        /// Identifies code systems by ID alone and declares neither a count fault nor a
        /// correspondence fault.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteCodeSystem(List<string> codeSystemID);

        /// <summary>
        /// As an example of the shape, codeSystemID ["A"], attribute [[language, relation]] and
        /// attributeValue [["en", "isA"]] name attribute kinds from CodeSystemAttribute's five
        /// members, together with the values to remove from code system A.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(NullMethodeParameterOrNoValueStored), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteCodeSystemAttribute(List<string> codeSystemID, List<List<CodeSystemAttribute>> attribute, List<List<string>> attributeValue);
    }
}
