/*
 * Defines the WCF service contract for inserting, updating and deleting vocabulary domains, each
 * call taking domain names and related values as separate string lists. It shares the value-set
 * contract's namespace, but the fault types declared differ per operation: Delete declares only
 * UnexpectedError.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace MinoTia.EVS.CTSEdit
{
    [ServiceContract(Namespace = "urn://MinoTia.org/CTSMessageEdit")]
    public interface IEditVocabularyDomain
    {
        [OperationContract]
        [FaultContract(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void Insert(List<string> vocabularyDomain, List<string> description, List<string> restrictsDomain);

        [OperationContract]
        [FaultContract(typeof(UnexpectedNumberOfAttributes), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void Udate(List<string> vocabularyDomain, List<string> descriptionNew, List<string> restrictsDomainNew);

        /// <summary>
        /// A fault of any other type thrown from Delete reaches the client only as an untyped
        /// fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void Delete(List<string> vocabularyDomain);
    }
}
