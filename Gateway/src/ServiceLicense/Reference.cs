namespace Gateway.ServiceLicense {

    [System.ServiceModel.MessageContractAttribute(WrapperName="HelloWorld", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class HelloWorldRequest {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="HelloWorldResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class HelloWorldResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string HelloWorldResult;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckLicense", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckLicenseRequest {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string key;

        public CheckLicenseRequest() {
        }

        public CheckLicenseRequest(string key) {
            this.key = key;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckLicenseResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckLicenseResponse {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool CheckLicenseResult;
    }

    public partial class WebServiceLicenseSoapClient : System.ServiceModel.ClientBase<WebServiceLicenseSoap>, WebServiceLicenseSoap {

        public HelloWorldResponse HelloWorld(HelloWorldRequest request) {
            return base.Channel.HelloWorld(request);
        }

        public CheckLicenseResponse CheckLicense(CheckLicenseRequest request) {
            return base.Channel.CheckLicense(request);
        }
    }
}
