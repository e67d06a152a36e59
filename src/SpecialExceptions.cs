using System;
using System.Runtime.Serialization;

namespace MinoTia.EVS.CTSEdit
{
    /*
     * CustomException is an  exception raised by CTS controller 
     * Its main purpose is to allow errors thrown by the controller to reach the client/user 
     * Those errors can`t be identified by the client by ordinary exceptions because
     * all ordinary exceptions are assimilated to the exception FaultException<MinoTia.EVS.CTSEdit.UnexpectedError>
     * specified in the contract by the element FaultContract. By defining this kind of exception the framework sprays the error given by the Controller.
     * 
     * */
    [DataContract]
    public class CustomException
    {  
        /// <summary>
        /// _text stays null until Text is first read or set. Detail carries the controller's
        /// message separately from this fixed text.
        /// </summary>
        private string _text;
        private string _detail;
        private ExceptionType _exeptionType;
        /// <summary>
        /// With only a type, Detail stays null and the client gets just Type and the standard Text.
        /// </summary>
        public CustomException(ExceptionType exceptionType){
            _exeptionType = exceptionType;
        }

        /// <summary>
        /// The message goes to Detail rather than Text, so the standard text for the type is kept.
        /// </summary>
        public CustomException(ExceptionType exceptionType, string message)
        {
            _exeptionType = exceptionType;
            _detail = message;
        }

        [DataMember]
        public ExceptionType Type { get { return _exeptionType; } set { _exeptionType = value; } }
        [DataMember]
        public string Detail { get { return _detail; } set { _detail=value; } }

        /// <summary>
        /// Serialization reads this getter, so the client receives the text for the type even when
        /// the server never set one.
        /// </summary>
        [DataMember]
        public string Text
        {
            get { 

                // The text is built once and cached, so changing Type after the first read does
                // not change Text. An explicit set takes precedence over the type.
                if (_text == null){
                    switch (_exeptionType) { 

                        case ExceptionType.CodingSchemeIDNotInACorrectFormat : _text = "Coding Scheme ID is not in a correct format"; break ;
                        case ExceptionType.CodingSchemeCannotBeInserted : _text = "Coding Scheme cannot be added"; break;
                        case ExceptionType.RelationForCodingSchemeCannotBeInserted : _text = "Correspondent Relation for Coding Scheme cannot be added!"; break;
                        case ExceptionType.CodingSchemeCannotBeDeleted : _text = "Coding Schem cannot be deleted"; break;
                        case ExceptionType.CodingSchemeRelationCannotBeDeleted : _text = "Coding Scheme Relation cannot be deleted!"; break;
                        case ExceptionType.CodingSchemeAttributeCannotBeDeleted : _text = "Coding Scheme Attribute Cannot Be Deleted (is used by concepts)!"; break;
                        case ExceptionType.UpdateCodingSchemeAttributesFailed : _text = "Update Coding Scheme Attrbutes Failed!"; break;
                        case ExceptionType.InsertCodingSchemeAttributesFailed : _text = "Insert Coding Scheme Attrbutes Failed!"; break;
                        case ExceptionType.DuplicateCodingSchemeAttribute : _text = "Duplicate Coding Scheme Attribute!"; break;
                        case ExceptionType.ConceptCannotBeInserted : _text = "Concept cannot be inserted!"; break;
                        case ExceptionType.CannotDeleteConcept : _text = "Cannot delete concept!"; break;
                        case ExceptionType.CannotDeleteConceptProperties : _text = "Cannot delete concept property!"; break;
                        case ExceptionType.PropertyNoMatchInCodingScheme : _text = "PROPERTY NO MATCH IN CODING SCHEME!"; break;
                        case ExceptionType.RepresentationalFormNoMatchInCodingScheme : _text = "RepresentationalForm NO MATCH IN CODING SCHEME!"; break;
                        case ExceptionType.LanguageNoMatchInCodingScheme : _text = "LANGUAGE NO MATCH IN CODING SCHEME!"; break;
                        case ExceptionType.CannotInsertConceptProperty : _text = "CANNOT INSERT CONCEPT PROPERTY!"; break;
                        case ExceptionType.CannotUpdateConceptProperty: _text = "CANNOT UPDATE CONCEPT PROPERTY!"; break;
                        case ExceptionType.CannotDeleteRelationOfAConcept : _text = "Cannot delete relation of a concept!"; break;
                        case ExceptionType.CannotInsertConceptAssociationsToCMultiAttrib : _text = "ConceptAssociationsToCMultiAttrib cannot be inserted!"; break;
                        case ExceptionType.NoConceptRelationDefinitionForCS : _text = "No Concept Relation Definition For corresponding Coding Scheme"; break;
                        case ExceptionType.CannotUpdateConcept : _text = "Cannot update concept!"; break;
                        case ExceptionType.CannotBeTwoDesinationWithIsPreferedSetToTrue : _text = "Cannot Be TwoDesinations With isPrefered Set To True!"; break;
                        case ExceptionType.CannotBeIdentifiedAUniquePropertyOrDesignation : _text = "Cannot be identified a unique property/designation"; break;
                        case ExceptionType.NoRelationForCodingSchemeHasBeenDefined : _text = "NO RELATION FOR CODING SCHEME HAS BEEN DEFINED!"; break;
                        case ExceptionType.AssociationCannotBeInserted : _text = "ASSOCIATION CANNOT BE INSERTED!"; break;
                        case ExceptionType.AssociationCannotBeUpdated : _text = "ASSOCIATION CANNOT BE UPDATED!"; break;
                        case ExceptionType.AssociationCannotBeDeleted : _text = "ASSOCIATION CANNOT BE DELETED!"; break;
                        case ExceptionType.CodingSchemeAlreadyExists : _text = "There is already a coding scheme with the same parameters in DB!"; break;
                        case ExceptionType.PropertyValueThatYouWantToUpdateIsNull : _text = "Property value that you want to update is null. Update cannot be perform"; break;
                        // Types with no case here, such as CannotUpdateCodingScheme, the Invalid
                        // values and ConceptAlreadyExist, get this text, and so does 0.
                        default : _text = "Unexpected error!" ; break; 
                    }
                }

                return _text;
            }

            set { _text = value; } 
        }
    }

    /* 
     * this custom exception is not specific. 
     * The main use is to send a detail message that is not specified in the LOG file but in the exception
     * 
     **/
    [DataContract]
    public class UnexpectedError
    {
        /// <summary>
        /// Description carries the detail text to the client, since only members marked DataMember
        /// cross the wire.
        /// </summary>
        string _description;
        [DataMember]
        public string Description { get { return _description ; } set { _description = value; } }
        public UnexpectedError()
        {
            
        }
        public UnexpectedError(string description)
        {
            _description = description;
        }
    }

    /// <summary>
    /// These fault types carry no data, so the fault type alone tells the client what went wrong.
    /// </summary>
    [DataContract]
    public class UnexpectedNumberOfAttributes
    {
        public UnexpectedNumberOfAttributes(){ }
    }

    [DataContract]
    public class NullMethodeParameterOrNoValueStored
    {
        /// <summary>
        /// These initializers run only through the constructor. A deserialized instance starts with
        /// both fields null until its members are set.
        /// </summary>
        string _message = "Parameter is null";
        string _parameterName="";

        /// <summary>
        /// The name is kept as given, including null. Only the ParameterName setter ignores null.
        /// </summary>
        public NullMethodeParameterOrNoValueStored(string parameterName)
        {
            _parameterName = parameterName;
        }
        
        /// <summary>
        /// Message yields the stored message unless both fields are empty or null, in which case it
        /// yields an empty string. Its setter replaces _message and clears the name.
        /// DataContractSerializer applies members in alphabetical order, so ParameterName is set
        /// after Message and keeps its value.
        /// </summary>
        [DataMember]
        public string Message { get { if ((_message + _parameterName )!="") return _message ; return ""; } set { _message = value; _parameterName = ""; } }
        /// <summary>
        /// A null value, or a value equal to the current name, leaves the field unchanged.
        /// </summary>
        [DataMember]
        public string ParameterName { get { return _parameterName ; } set { if ( (value != null) && (value != _parameterName) ) { _parameterName = value; } } }

    }

    [DataContract]
    public class UnexpectedCorrespondenceBetweenValue
    {
        public UnexpectedCorrespondenceBetweenValue() { }
    }

    [DataContract]
    public class UnexpectedNumberOfParametersSupplied
    {
        public UnexpectedNumberOfParametersSupplied() { }
    }

}
