namespace Velviria {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="IObvifenMerchandiseRedemptionSoap")]
    public interface IObvifenMerchandiseRedemptionSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getParticipantInfoRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ParticipantInfoResponse getParticipantInfoRequest(AccountRequest accountRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/getPointBalanceRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PointBalanceResponse getPointBalanceRequest(AccountRequest accountRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/doRedeemPointsRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RedeemPointsResponse doRedeemPointsRequest(RedeemPointsRequest redeem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/doReturnPointsRequest", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        ReturnPointsResponse doReturnPointsRequest(ReturnPointsRequest resq);
    }
}
