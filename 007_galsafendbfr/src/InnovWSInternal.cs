using System;
using System.ServiceModel;


namespace galsafen.db.fr
{
    //*****************  interface 'IRemoteObject'  *******************

    internal interface IRemoteObject
    {
        ServiceVersion GetExpectedServiceVersion();
    }

    //********************  enum 'IWS_ERR'  ***************************
    // error codes matching 'xws_result' in <Codecs/Xpan/codec/inc/XPanWS/XPanWS.h>

    public enum IWS_ERR : int
    {
        SUCCESS = 1,
        IMAGESTATE_NOTOPENED = 0,
        UNKNOWN = -1,
        PARAMETERS = -12,
        OUT_OF_MEMORY = -14,
        REMOTING_FAILED = -17,
        DB_ENTRY_INVALID = -104,
    };

    //*******************  'SpecificErrorCode'  ***********************
    //
    // for handling DB-ServiceFaults:
    //      the serverside 'Exception'-object will ask some service-object for the specific code,
    //      which gets serialized in the 'ServiceFault'-object sent to the clientside
    //
    // all IWS_ERR codes are predefined, but there is no 'public' getter-method exposed, yet;
    // hence we resort to integer codes, the clientside has to look private enums for the meaning

    public interface ISpecificErrorCode
    {
        ErrorCodeMethod Method { get; }
    }
}
