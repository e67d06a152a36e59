/*
 * Defines the WCF service contract for editing value sets: inserting, updating and deleting value
 * sets, their code references, their references to other value sets and their links to vocabulary
 * domains, plus re-expanding one value set by id. Every operation returns void but stays
 * request-reply, so a declared fault can still reach the caller. Each operation lists the fault
 * detail types a client may catch as a typed FaultException. All of them share the WS-Addressing
 * fault action, so clients tell faults apart by detail type rather than by action.
 */
using System;
using System.Collections.Generic;
using MinoTia.EVS.CTSMAPI;
using System.ServiceModel;

namespace MinoTia.EVS.CTSEdit
{
    /// <summary>
    /// The namespace qualifies the contract's messages and WSDL, and both edit interfaces use the
    /// same one, so changing it here alone would split them and break existing clients.
    /// </summary>
    [ServiceContract(Namespace = "urn://MinoTia.org/CTSMessageEdit")]
    public interface IEditValueSet
    {
        /// <summary>
        /// The two fault attributes here are the same attribute, once under its short name and once
        /// in full, and their order has no effect.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  DeleteValueSet(List<ValueSetDescriptor> valueSetID);

        [OperationContract]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  DeleteValueSet_CodeReference(ValueSetDescriptor valueSet, List<string> codes);

        [OperationContract]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  DeleteValueSet_ValueSetReference(ValueSetDescriptor valueSet, List<ValueSetConstructor> valueSetReference);

        [OperationContract]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  DeleteVocabularyDomain_ValueSet(List<ValueSetDescriptor> valueSet, List<string> vocabularyDomain, List<string> context);

        /// <summary>
        /// The five lists travel as separate sequences, and nothing in the contract ties their
        /// lengths or positions together, so any pairing is left to the implementation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  InsertValueSet(List<ValueSetDescriptor> valueSet, List<string> basedOnCodeSystem_ID, List<bool> allCodes, List<string> definingExpression, List<string> description);

        /// <summary>
        /// Operation names form the SOAP action and message names, so renaming any method here
        /// breaks clients generated from the current contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  InsertValueSet_CodeReferece(ValueSetDescriptor valueSet, List<ValueSetCodeReference> codes, List<bool> isHeadCode);

        [OperationContract]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  InsertValueSet_ValueSetReferece(ValueSetDescriptor valueSet, List<ValueSetConstructor> valueSetReference);

        [OperationContract]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  InsertVocabularyDomain_ValueSet(List<ValueSetDescriptor> valueSet, List<string> vocabularyDomain, List<string> context);

        /// <summary>
        /// Unlike its neighbours, this operation declares UnexpectedNumberOfAttributes instead of
        /// CustomException, so a CustomException raised here would not reach the client as a
        /// declared typed fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  UpdateValueSet(List<ValueSetDescriptor> valueSet, List<string> definingExpression, List<string> description);

        [OperationContract]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  UpdateValueSet_CodeReference(ValueSetDescriptor valueSet, List<ValueSetCodeReference> codes, List<bool> isHeadCode);

        [OperationContract]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  UpdateValueSet_ValueSetReference(ValueSetDescriptor valueSet, List<ValueSetConstructor> valueSetReference);

        /// <summary>
        /// The old value sets and contexts come alongside the new lists in one request, so the
        /// service receives both sides of the change at once.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void  UpdateVocabularyDomain_ValueSet(List<ValueSetDescriptor> valueSet, List<string> vocabularyDomain, List<string> context, List<ValueSetDescriptor> valueSetOld, List<string> contextOld);

        /// <summary>
        /// Unlike every other operation here, this one takes a single plain string id rather than a
        /// ValueSetDescriptor.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void ReExpandValueSet(string valueSetId);
    }
}
