namespace DALNOVAN.TALVATIX.Plugins.SPOfficialFile {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class RecordsRepositorySoapClient : System.ServiceModel.ClientBase<RecordsRepositorySoap>, RecordsRepositorySoap {
        
        public RecordsRepositorySoapClient() {
        }
        
        public RecordsRepositorySoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RecordsRepositorySoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecordsRepositorySoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RecordsRepositorySoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SubmitFileResponse RecordsRepositorySoap.SubmitFile(SubmitFileRequest request) {
            return base.Channel.SubmitFile(request);
        }
        
        public string SubmitFile(byte[] fileToSubmit, RecordsRepositoryProperty[] properties, string recordRouting, string sourceUrl, string userName) {
            SubmitFileRequest inValue = new SubmitFileRequest();
            inValue.Body = new SubmitFileRequestBody();
            inValue.Body.fileToSubmit = fileToSubmit;
            inValue.Body.properties = properties;
            inValue.Body.recordRouting = recordRouting;
            inValue.Body.sourceUrl = sourceUrl;
            inValue.Body.userName = userName;
            SubmitFileResponse retVal = ((RecordsRepositorySoap)(this)).SubmitFile(inValue);
            return retVal.Body.SubmitFileResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SubmitFileResponse> RecordsRepositorySoap.SubmitFileAsync(SubmitFileRequest request) {
            return base.Channel.SubmitFileAsync(request);
        }
        
        public System.Threading.Tasks.Task<SubmitFileResponse> SubmitFileAsync(byte[] fileToSubmit, RecordsRepositoryProperty[] properties, string recordRouting, string sourceUrl, string userName) {
            SubmitFileRequest inValue = new SubmitFileRequest();
            inValue.Body = new SubmitFileRequestBody();
            inValue.Body.fileToSubmit = fileToSubmit;
            inValue.Body.properties = properties;
            inValue.Body.recordRouting = recordRouting;
            inValue.Body.sourceUrl = sourceUrl;
            inValue.Body.userName = userName;
            return ((RecordsRepositorySoap)(this)).SubmitFileAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetFinalRoutingDestinationFolderUrlResponse RecordsRepositorySoap.GetFinalRoutingDestinationFolderUrl(GetFinalRoutingDestinationFolderUrlRequest request) {
            return base.Channel.GetFinalRoutingDestinationFolderUrl(request);
        }
        
        public DocumentRoutingResult GetFinalRoutingDestinationFolderUrl(RecordsRepositoryProperty[] properties, string contentTypeName, string originalSaveLocation) {
            GetFinalRoutingDestinationFolderUrlRequest inValue = new GetFinalRoutingDestinationFolderUrlRequest();
            inValue.Body = new GetFinalRoutingDestinationFolderUrlRequestBody();
            inValue.Body.properties = properties;
            inValue.Body.contentTypeName = contentTypeName;
            inValue.Body.originalSaveLocation = originalSaveLocation;
            GetFinalRoutingDestinationFolderUrlResponse retVal = ((RecordsRepositorySoap)(this)).GetFinalRoutingDestinationFolderUrl(inValue);
            return retVal.Body.GetFinalRoutingDestinationFolderUrlResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetFinalRoutingDestinationFolderUrlResponse> RecordsRepositorySoap.GetFinalRoutingDestinationFolderUrlAsync(GetFinalRoutingDestinationFolderUrlRequest request) {
            return base.Channel.GetFinalRoutingDestinationFolderUrlAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetFinalRoutingDestinationFolderUrlResponse> GetFinalRoutingDestinationFolderUrlAsync(RecordsRepositoryProperty[] properties, string contentTypeName, string originalSaveLocation) {
            GetFinalRoutingDestinationFolderUrlRequest inValue = new GetFinalRoutingDestinationFolderUrlRequest();
            inValue.Body = new GetFinalRoutingDestinationFolderUrlRequestBody();
            inValue.Body.properties = properties;
            inValue.Body.contentTypeName = contentTypeName;
            inValue.Body.originalSaveLocation = originalSaveLocation;
            return ((RecordsRepositorySoap)(this)).GetFinalRoutingDestinationFolderUrlAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetServerInfoResponse RecordsRepositorySoap.GetServerInfo(GetServerInfoRequest request) {
            return base.Channel.GetServerInfo(request);
        }
        
        public string GetServerInfo() {
            GetServerInfoRequest inValue = new GetServerInfoRequest();
            inValue.Body = new GetServerInfoRequestBody();
            GetServerInfoResponse retVal = ((RecordsRepositorySoap)(this)).GetServerInfo(inValue);
            return retVal.Body.GetServerInfoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetServerInfoResponse> RecordsRepositorySoap.GetServerInfoAsync(GetServerInfoRequest request) {
            return base.Channel.GetServerInfoAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetServerInfoResponse> GetServerInfoAsync() {
            GetServerInfoRequest inValue = new GetServerInfoRequest();
            inValue.Body = new GetServerInfoRequestBody();
            return ((RecordsRepositorySoap)(this)).GetServerInfoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRecordRoutingCollectionResponse RecordsRepositorySoap.GetRecordRoutingCollection(GetRecordRoutingCollectionRequest request) {
            return base.Channel.GetRecordRoutingCollection(request);
        }
        
        public string GetRecordRoutingCollection() {
            GetRecordRoutingCollectionRequest inValue = new GetRecordRoutingCollectionRequest();
            inValue.Body = new GetRecordRoutingCollectionRequestBody();
            GetRecordRoutingCollectionResponse retVal = ((RecordsRepositorySoap)(this)).GetRecordRoutingCollection(inValue);
            return retVal.Body.GetRecordRoutingCollectionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRecordRoutingCollectionResponse> RecordsRepositorySoap.GetRecordRoutingCollectionAsync(GetRecordRoutingCollectionRequest request) {
            return base.Channel.GetRecordRoutingCollectionAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetRecordRoutingCollectionResponse> GetRecordRoutingCollectionAsync() {
            GetRecordRoutingCollectionRequest inValue = new GetRecordRoutingCollectionRequest();
            inValue.Body = new GetRecordRoutingCollectionRequestBody();
            return ((RecordsRepositorySoap)(this)).GetRecordRoutingCollectionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRecordRoutingResponse RecordsRepositorySoap.GetRecordRouting(GetRecordRoutingRequest request) {
            return base.Channel.GetRecordRouting(request);
        }
        
        public string GetRecordRouting(string recordRouting) {
            GetRecordRoutingRequest inValue = new GetRecordRoutingRequest();
            inValue.Body = new GetRecordRoutingRequestBody();
            inValue.Body.recordRouting = recordRouting;
            GetRecordRoutingResponse retVal = ((RecordsRepositorySoap)(this)).GetRecordRouting(inValue);
            return retVal.Body.GetRecordRoutingResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetRecordRoutingResponse> RecordsRepositorySoap.GetRecordRoutingAsync(GetRecordRoutingRequest request) {
            return base.Channel.GetRecordRoutingAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetRecordRoutingResponse> GetRecordRoutingAsync(string recordRouting) {
            GetRecordRoutingRequest inValue = new GetRecordRoutingRequest();
            inValue.Body = new GetRecordRoutingRequestBody();
            inValue.Body.recordRouting = recordRouting;
            return ((RecordsRepositorySoap)(this)).GetRecordRoutingAsync(inValue);
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DocumentRoutingCollisionSetting", Namespace="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/")]
    public enum DocumentRoutingCollisionSetting {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoCollision = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UseSharePointVersioning = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AppendUniqueSuffixes = 2,
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DocumentRoutingResultType", Namespace="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/")]
    public enum DocumentRoutingResultType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SuccessToDropOffLibrary = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingRequiredProperties = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocumentRoutingDisabled = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PermissionDeniedAtDestination = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ParsingDisabledAtDestination = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OriginalSaveLocationIsDocumentSet = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoEnforcementAtOriginalSaveLocation = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownFailure = 8,
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/", ConfigurationName="SPOfficialFile.RecordsRepositorySoap")]
    public interface RecordsRepositorySoap {
        
        // CODEGEN: Generating message contract since the operation SubmitFile is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/SubmitFile", ReplyAction="*")]
        SubmitFileResponse SubmitFile(SubmitFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/SubmitFile", ReplyAction="*")]
        System.Threading.Tasks.Task<SubmitFileResponse> SubmitFileAsync(SubmitFileRequest request);
        
        // CODEGEN: Generating message contract since the operation GetFinalRoutingDestinationFolderUrl is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/GetFinalRoutingDestination" +
            "FolderUrl", ReplyAction="*")]
        GetFinalRoutingDestinationFolderUrlResponse GetFinalRoutingDestinationFolderUrl(GetFinalRoutingDestinationFolderUrlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/GetFinalRoutingDestination" +
            "FolderUrl", ReplyAction="*")]
        System.Threading.Tasks.Task<GetFinalRoutingDestinationFolderUrlResponse> GetFinalRoutingDestinationFolderUrlAsync(GetFinalRoutingDestinationFolderUrlRequest request);
        
        // CODEGEN: Generating message contract since the operation GetServerInfo is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/GetServerInfo", ReplyAction="*")]
        GetServerInfoResponse GetServerInfo(GetServerInfoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/GetServerInfo", ReplyAction="*")]
        System.Threading.Tasks.Task<GetServerInfoResponse> GetServerInfoAsync(GetServerInfoRequest request);
        
        // CODEGEN: Generating message contract since the operation GetRecordRoutingCollection is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/GetRecordRoutingCollecti" +
            "on", ReplyAction="*")]
        GetRecordRoutingCollectionResponse GetRecordRoutingCollection(GetRecordRoutingCollectionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/GetRecordRoutingCollecti" +
            "on", ReplyAction="*")]
        System.Threading.Tasks.Task<GetRecordRoutingCollectionResponse> GetRecordRoutingCollectionAsync(GetRecordRoutingCollectionRequest request);
        
        // CODEGEN: Generating message contract since the operation GetRecordRouting is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/GetRecordRouting", ReplyAction="*")]
        GetRecordRoutingResponse GetRecordRouting(GetRecordRoutingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.microsoft.com/sharepoint/soap/recordsrepository/GetRecordRouting", ReplyAction="*")]
        System.Threading.Tasks.Task<GetRecordRoutingResponse> GetRecordRoutingAsync(GetRecordRoutingRequest request);
    }
}
