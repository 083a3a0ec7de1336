#pragma warning disable 1591

namespace KBpHiincBD.ServiceReference {

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKBpHiincWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
public interface IKBpHiincWCF {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKBpHiincWCF/AS_ApplyUpdatesResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
    object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/AS_GetRecords", ReplyAction="http://kactus/IKBpHiincWCF/AS_GetRecordsResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
	object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/AS_DataRequest", ReplyAction="http://kactus/IKBpHiincWCF/AS_DataRequestResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
	object AS_DataRequest(string ProviderName, object[] Data);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKBpHiincWCF/AS_GetProviderNamesResponse")]
	object AS_GetProviderNames();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/AS_GetParams", ReplyAction="http://kactus/IKBpHiincWCF/AS_GetParamsResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
	object AS_GetParams(string ProviderName, ref object OwnerData);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/AS_RowRequest", ReplyAction="http://kactus/IKBpHiincWCF/AS_RowRequestResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
    object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/AS_Execute", ReplyAction="http://kactus/IKBpHiincWCF/AS_ExecuteResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
	void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
	[System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/ProgramLogin", ReplyAction="http://kactus/IKBpHiincWCF/ProgramLoginResponse")]
    [System.ServiceModel.ServiceKnownType(typeof(object[]))]
    int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/Generic", ReplyAction="http://kactus/IKBpHiincWCF/GenericResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
    int Generic(object[] pDataIN, out object[] pDataOUT);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKBpHiincWCF/BuscarFechaServidorResponse")]
    System.DateTime BuscarFechaServidor();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/ActualizarSalidas", ReplyAction="http://kactus/IKBpHiincWCF/ActualizarSalidasResponse")]
    void ActualizarSalidas(string pStCodProg);
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKBpHiincWCF/BuscarPathProgramaArregloResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
    void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/GenerarRMT", ReplyAction="http://kactus/IKBpHiincWCF/GenerarRMTResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
    int GenerarRMT(object[] pDataIN);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/AsignaEmpresa", ReplyAction="http://kactus/IKBpHiincWCF/AsignaEmpresaResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
    void AsignaEmpresa(object[] pDataIN);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpHiincWCF/EjecutarSQL", ReplyAction="http://kactus/IKBpHiincWCF/EjecutarSQLResponse")]
	[System.ServiceModel.ServiceKnownType(typeof(object[]))]
    int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
}

}

#pragma warning restore 1591
