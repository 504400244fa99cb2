namespace Gateway.ServiceLicense {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceLicense.WebServiceLicenseSoap")]
    public interface WebServiceLicenseSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        HelloWorldResponse HelloWorld(HelloWorldRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckLicense", ReplyAction="*")]
        CheckLicenseResponse CheckLicense(CheckLicenseRequest request);
    }
}
