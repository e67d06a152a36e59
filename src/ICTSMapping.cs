/*
 * Declares a separate WCF service contract, under its own namespace, for editing maps and their
 * entries. Maps are inserted, updated and deleted by name, and entries are handled through wrapper
 * list types or a single key. Every operation declares only UnexpectedError and CustomException as
 * faults.
 */
using System;
using MinoTia.EVS.CTSVAPI;
using System.ServiceModel;
using MinoTia.EVS.CTSEdit;

namespace MinoTia.EVS.CTSEdit
{
    /// <summary>
    /// This namespace differs from the one used by the vocabulary editing contracts, so the default
    /// actions of these operations differ as well.
    /// </summary>
    [ServiceContract(Namespace = "urn://MinoTia.org/CTSMappingEdit")]
    public interface ICTSMapping
    {
        #region Map operations

        /// <summary>
        /// Takes a single MapInfo rather than a list, unlike the vocabulary editing operations.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void InsertMap(MapInfo map);

        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void UpdateMap(string oldMapName, string mapName, string sourceCsVersion, string targetCSVersion, string Description);

        /// <summary>
        /// The explicit Action fixes the SOAP action to this URN. Without it, WCF would derive the
        /// action from the namespace, contract name and operation name, so changing it breaks
        /// existing clients.
        /// </summary>
        [OperationContract(Action = "urn://MinoTia.org/CTSMappingEdit/DeleteMap")]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteMap(string mapName, bool cascade);
        #endregion

        #region MapEntry operations

        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void InsertMapEntry(ListOfMapEntry mapEntryList);

        /// <summary>
        /// Identifies one entry by its key and changes only its quality.
        /// </summary>
        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void UpdateMapEntry(MapEntryKey entryKey, string newQuality);

        [OperationContract]
        [FaultContractAttribute(typeof(UnexpectedError), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        [FaultContractAttribute(typeof(CustomException), Action = "http://schemas.xmlsoap.org/ws/2004/08/addressing/fault")]
        void DeleteMapEntry(ListOfmapEntryKey entryKey);
        #endregion
    }
}
