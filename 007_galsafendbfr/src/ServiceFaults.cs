/*
 * Declares the data contracts that the image, registry, recovery and file transfer services send
 * as faults. The first three carry a message and an IWS_Code. The file transfer fault instead
 * carries an ErrorCode wrapping one specific code, either a Windows code or an IWS code.
 */
using System.Runtime.Serialization;

namespace galsafen.db.fr
{
    // *****************************************************************************************
    // fault contracts of the image, registry, recovery and file transfer services

    [DataContract]
    public class ImageServiceFault
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public int IWS_Code { get; set; }
    }

    [DataContract]
    public class RegistryServiceFault
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public int IWS_Code { get; set; }
    }

    [DataContract]
    public class RecoveryServiceFault
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public int IWS_Code { get; set; }
    }

    [DataContract]
    public class FileTransferServiceFault
    {
        /// <summary>
        /// The error code is set only here, since its setter is private.
        /// </summary>
        public FileTransferServiceFault(ErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public ErrorCode ErrorCode { get; private set; }
    }

    // the specific code travels as one of its known types
    [DataContract]
    [KnownType(typeof(WindowsErrorCode))]
    [KnownType(typeof(IwsErrorCode))]
    public class ErrorCode
    {
        /// <summary>
        /// Wraps whichever specific code the caller built, WindowsErrorCode or IwsErrorCode.
        /// </summary>
        public ErrorCode(ISpecificErrorCode specific)
        {
            Specific = specific;
        }

        /// <summary>
        /// Declared as an interface, so the serializer relies on the KnownType list on ErrorCode to
        /// write and read the concrete class.
        /// </summary>
        [DataMember]
        public ISpecificErrorCode Specific { get; private set; }
    }

    [DataContract]
    public class WindowsErrorCode : ISpecificErrorCode
    {
        public WindowsErrorCode(uint value)
        {
            Value = value;
        }

        [DataMember]
        public uint Value { get; private set; }

        /// <summary>
        /// Not a DataMember: the method travels implicitly with the concrete type, so a
        /// WindowsErrorCode always reports e_windows.
        /// </summary>
        public ErrorCodeMethod Method { get { return ErrorCodeMethod.e_windows; } }
    }

    [DataContract]
    public class IwsErrorCode : ISpecificErrorCode
    {
        public IwsErrorCode(int value)
        {
            Value = value;
        }

        [DataMember]
        public int Value { get; private set; }

        /// <summary>
        /// Fixed to e_imgwebsvr for every IwsErrorCode, whatever its value.
        /// </summary>
        public ErrorCodeMethod Method { get { return ErrorCodeMethod.e_imgwebsvr; } }
    }
}
