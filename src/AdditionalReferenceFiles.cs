namespace Velviria {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.Xml;
    using System.ServiceModel;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ObvifenMerchandiseRedemptionSoapClient : System.ServiceModel.ClientBase<IObvifenMerchandiseRedemptionSoap>, IObvifenMerchandiseRedemptionSoap {
        
        public ObvifenMerchandiseRedemptionSoapClient() {
        }
        
        public ObvifenMerchandiseRedemptionSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ObvifenMerchandiseRedemptionSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ObvifenMerchandiseRedemptionSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ObvifenMerchandiseRedemptionSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public ParticipantInfoResponse getParticipantInfoRequest(AccountRequest accountRequest) {
            return base.Channel.getParticipantInfoRequest(accountRequest);
        }
        
        public PointBalanceResponse getPointBalanceRequest(AccountRequest accountRequest) {
            return base.Channel.getPointBalanceRequest(accountRequest);
        }
        
        public RedeemPointsResponse doRedeemPointsRequest(RedeemPointsRequest redeem) {
            return base.Channel.doRedeemPointsRequest(redeem);
        }
        
        public ReturnPointsResponse doReturnPointsRequest(ReturnPointsRequest resq) {
            return base.Channel.doReturnPointsRequest(resq);
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AccountRequest {

        private string partnerIdentifierField;
        
        private string clientIdentifierField;
        
        private string accountNumberField;

        public string PartnerIdentifier {
            get {
                return this.partnerIdentifierField;
            }
            set {
                this.partnerIdentifierField = value;
            }
        }

        public string clientIdentifier {
            get {
                return this.clientIdentifierField;
            }
            set {
                this.clientIdentifierField = value;
            }
        }

        public string accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ReturnPointsFailureResponse {

        private bool accountNumberErrorField;
        
        private bool insufficientReturnablePointsErrorField;
        
        private bool invoiceNumberErrorField;
        
        private bool referencedOrderIdErrorField;
        
        private bool preexistingTransactionErrorField;
        
        private string preexistingTransactionNumberField;
        
        private string preexistingAuthorizationCodeField;
        
        private string failureMessageField;

        public bool accountNumberError {
            get {
                return this.accountNumberErrorField;
            }
            set {
                this.accountNumberErrorField = value;
            }
        }

        public bool insufficientReturnablePointsError {
            get {
                return this.insufficientReturnablePointsErrorField;
            }
            set {
                this.insufficientReturnablePointsErrorField = value;
            }
        }

        public bool invoiceNumberError {
            get {
                return this.invoiceNumberErrorField;
            }
            set {
                this.invoiceNumberErrorField = value;
            }
        }

        public bool referencedOrderIdError {
            get {
                return this.referencedOrderIdErrorField;
            }
            set {
                this.referencedOrderIdErrorField = value;
            }
        }

        public bool preexistingTransactionError {
            get {
                return this.preexistingTransactionErrorField;
            }
            set {
                this.preexistingTransactionErrorField = value;
            }
        }

        public string preexistingTransactionNumber {
            get {
                return this.preexistingTransactionNumberField;
            }
            set {
                this.preexistingTransactionNumberField = value;
            }
        }

        public string preexistingAuthorizationCode {
            get {
                return this.preexistingAuthorizationCodeField;
            }
            set {
                this.preexistingAuthorizationCodeField = value;
            }
        }

        public string failureMessage {
            get {
                return this.failureMessageField;
            }
            set {
                this.failureMessageField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ReturnPointsResponse {
        
        private string accountNumberField;
        
        private string businessunitField;
        
        private string invoiceNumberField;
        
        private string referencedOrderIdField;
        
        private string pointReturnAmountField;
        
        private bool returnPointsSuccessField;
        
        private ReturnPointsFailureResponse returnPointsFailureResponseField;
        
        private string publicMessageField;
        
        private string transactionNumberField;

        public string accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }

        public string businessunit {
            get {
                return this.businessunitField;
            }
            set {
                this.businessunitField = value;
            }
        }

        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
            }
        }

        public string referencedOrderId {
            get {
                return this.referencedOrderIdField;
            }
            set {
                this.referencedOrderIdField = value;
            }
        }

        public string pointReturnAmount {
            get {
                return this.pointReturnAmountField;
            }
            set {
                this.pointReturnAmountField = value;
            }
        }

        public bool returnPointsSuccess {
            get {
                return this.returnPointsSuccessField;
            }
            set {
                this.returnPointsSuccessField = value;
            }
        }

        public ReturnPointsFailureResponse ReturnPointsFailureResponse {
            get {
                return this.returnPointsFailureResponseField;
            }
            set {
                this.returnPointsFailureResponseField = value;
            }
        }

        public string publicMessage {
            get {
                return this.publicMessageField;
            }
            set {
                this.publicMessageField = value;
            }
        }

        public string transactionNumber {
            get {
                return this.transactionNumberField;
            }
            set {
                this.transactionNumberField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ReturnPointsRequest {
        
        private AccountRequest accountRequestField;
        
        private string invoiceNumberField;
        
        private string referencedOrderIdField;
        
        private string pointReturnAmountField;
        
        private string returnDescriptionField;

        public AccountRequest accountRequest {
            get {
                return this.accountRequestField;
            }
            set {
                this.accountRequestField = value;
            }
        }

        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
            }
        }

        public string referencedOrderId {
            get {
                return this.referencedOrderIdField;
            }
            set {
                this.referencedOrderIdField = value;
            }
        }

        public string pointReturnAmount {
            get {
                return this.pointReturnAmountField;
            }
            set {
                this.pointReturnAmountField = value;
            }
        }

        public string returnDescription {
            get {
                return this.returnDescriptionField;
            }
            set {
                this.returnDescriptionField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RedeemPointsFailureResponse {

        private bool accountNumberErrorField;
        
        private string insufficientPointsErrorField;
        
        private string invoiceNumberErrorField;
        
        private string referencedOrderIdErrorField;
        
        private string preexistingTransactionErrorField;
        
        private string preexistingAuthorizationCodeField;
        
        private string failureMessageField;

        public bool accountNumberError {
            get {
                return this.accountNumberErrorField;
            }
            set {
                this.accountNumberErrorField = value;
            }
        }

        public string insufficientPointsError {
            get {
                return this.insufficientPointsErrorField;
            }
            set {
                this.insufficientPointsErrorField = value;
            }
        }

        public string invoiceNumberError {
            get {
                return this.invoiceNumberErrorField;
            }
            set {
                this.invoiceNumberErrorField = value;
            }
        }

        public string referencedOrderIdError {
            get {
                return this.referencedOrderIdErrorField;
            }
            set {
                this.referencedOrderIdErrorField = value;
            }
        }

        public string preexistingTransactionError {
            get {
                return this.preexistingTransactionErrorField;
            }
            set {
                this.preexistingTransactionErrorField = value;
            }
        }

        public string preexistingAuthorizationCode {
            get {
                return this.preexistingAuthorizationCodeField;
            }
            set {
                this.preexistingAuthorizationCodeField = value;
            }
        }

        public string failureMessage {
            get {
                return this.failureMessageField;
            }
            set {
                this.failureMessageField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RedeemPointsResponse {
        
        private string accountNumberField;
        
        private string businessunitField;
        
        private string invoiceNumberField;
        
        private string referencedOrderIdField;
        
        private string transactionNumberField;
        
        private string pointRedemptionAmountField;
        
        private string rewarddollarRedemptionAmountField;
        
        private string additionaldollarRedemptionAmountField;
        
        private bool redeemPointsSuccessField;
        
        private RedeemPointsFailureResponse redeemPointsFailureField;
        
        private string publicMessageField;

        public string accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }

        public string businessunit {
            get {
                return this.businessunitField;
            }
            set {
                this.businessunitField = value;
            }
        }

        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
            }
        }

        public string referencedOrderId {
            get {
                return this.referencedOrderIdField;
            }
            set {
                this.referencedOrderIdField = value;
            }
        }

        public string transactionNumber {
            get {
                return this.transactionNumberField;
            }
            set {
                this.transactionNumberField = value;
            }
        }

        public string pointRedemptionAmount {
            get {
                return this.pointRedemptionAmountField;
            }
            set {
                this.pointRedemptionAmountField = value;
            }
        }

        public string rewarddollarRedemptionAmount {
            get {
                return this.rewarddollarRedemptionAmountField;
            }
            set {
                this.rewarddollarRedemptionAmountField = value;
            }
        }

        public string additionaldollarRedemptionAmount {
            get {
                return this.additionaldollarRedemptionAmountField;
            }
            set {
                this.additionaldollarRedemptionAmountField = value;
            }
        }

        public bool redeemPointsSuccess {
            get {
                return this.redeemPointsSuccessField;
            }
            set {
                this.redeemPointsSuccessField = value;
            }
        }

        public RedeemPointsFailureResponse RedeemPointsFailure {
            get {
                return this.redeemPointsFailureField;
            }
            set {
                this.redeemPointsFailureField = value;
            }
        }

        public string publicMessage {
            get {
                return this.publicMessageField;
            }
            set {
                this.publicMessageField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RedeemPointsRequest {
        
        private AccountRequest accountRequestField;
        
        private string invoiceNumberField;
        
        private string referencedOrderIdField;
        
        private string pointRedemptionAmountField;
        
        private string rewarddollarRedemptionAmountField;
        
        private string additionaldollarRedemptionAmountField;
        
        private string redemptionDescriptionField;

        public AccountRequest accountRequest {
            get {
                return this.accountRequestField;
            }
            set {
                this.accountRequestField = value;
            }
        }

        public string invoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
            }
        }

        public string referencedOrderId {
            get {
                return this.referencedOrderIdField;
            }
            set {
                this.referencedOrderIdField = value;
            }
        }

        public string pointRedemptionAmount {
            get {
                return this.pointRedemptionAmountField;
            }
            set {
                this.pointRedemptionAmountField = value;
            }
        }

        public string rewarddollarRedemptionAmount {
            get {
                return this.rewarddollarRedemptionAmountField;
            }
            set {
                this.rewarddollarRedemptionAmountField = value;
            }
        }

        public string additionaldollarRedemptionAmount {
            get {
                return this.additionaldollarRedemptionAmountField;
            }
            set {
                this.additionaldollarRedemptionAmountField = value;
            }
        }

        public string redemptionDescription {
            get {
                return this.redemptionDescriptionField;
            }
            set {
                this.redemptionDescriptionField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class PointBalanceFailureResponse {

        private bool accountNumberErrorField;
        
        private string failureMessageField;

        public bool accountNumberError {
            get {
                return this.accountNumberErrorField;
            }
            set {
                this.accountNumberErrorField = value;
            }
        }

        public string failureMessage {
            get {
                return this.failureMessageField;
            }
            set {
                this.failureMessageField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class PointBalanceResponse {
        
        private string accountNumberField;
        
        private string businessunitField;
        
        private string pointBalanceField;
        
        private decimal pointDollarValueField;
        
        private bool pointBalanceSuccessField;
        
        private PointBalanceFailureResponse pointBalanceFailureField;
        
        private string publicMessageField;

        public string accountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }

        public string businessunit {
            get {
                return this.businessunitField;
            }
            set {
                this.businessunitField = value;
            }
        }

        public string pointBalance {
            get {
                return this.pointBalanceField;
            }
            set {
                this.pointBalanceField = value;
            }
        }

        public decimal pointDollarValue {
            get {
                return this.pointDollarValueField;
            }
            set {
                this.pointDollarValueField = value;
            }
        }

        public bool pointBalanceSuccess {
            get {
                return this.pointBalanceSuccessField;
            }
            set {
                this.pointBalanceSuccessField = value;
            }
        }

        public PointBalanceFailureResponse PointBalanceFailure {
            get {
                return this.pointBalanceFailureField;
            }
            set {
                this.pointBalanceFailureField = value;
            }
        }

        public string publicMessage {
            get {
                return this.publicMessageField;
            }
            set {
                this.publicMessageField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ParticipantInfoFailureResponse {

        private bool accountNumberErrorField;
        
        private string failureMessageField;

        public bool accountNumberError {
            get {
                return this.accountNumberErrorField;
            }
            set {
                this.accountNumberErrorField = value;
            }
        }

        public string failureMessage {
            get {
                return this.failureMessageField;
            }
            set {
                this.failureMessageField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AddressResponse {
        
        private string addressTypeField;
        
        private string address1Field;
        
        private string address2Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryCodeField;

        public string AddressType {
            get {
                return this.addressTypeField;
            }
            set {
                this.addressTypeField = value;
            }
        }

        public string Address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }

        public string Address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }

        public string City {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }

        public string StateProvince {
            get {
                return this.stateProvinceField;
            }
            set {
                this.stateProvinceField = value;
            }
        }

        public string PostalCode {
            get {
                return this.postalCodeField;
            }
            set {
                this.postalCodeField = value;
            }
        }

        public string CountryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class DemographicsResponse {
        
        private string lastNameField;
        
        private string firstNameField;
        
        private string middleInitialField;
        
        private string businessPhoneField;
        
        private string homePhoneField;
        
        private string faxPhoneField;
        
        private string emailAddressField;

        public string LastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }

        public string FirstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }

        public string MiddleInitial {
            get {
                return this.middleInitialField;
            }
            set {
                this.middleInitialField = value;
            }
        }

        public string BusinessPhone {
            get {
                return this.businessPhoneField;
            }
            set {
                this.businessPhoneField = value;
            }
        }

        public string HomePhone {
            get {
                return this.homePhoneField;
            }
            set {
                this.homePhoneField = value;
            }
        }

        public string FaxPhone {
            get {
                return this.faxPhoneField;
            }
            set {
                this.faxPhoneField = value;
            }
        }

        public string EmailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
            }
        }
    }

    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ParticipantInfoResponse {
        
        private string accountNumberField;
        
        private string businessunitField;
        
        private string accountNameField;
        
        private DemographicsResponse demographicsField;
        
        private AddressResponse address1Field;
        
        private AddressResponse address2Field;
        
        private AddressResponse address3Field;
        
        private AddressResponse address4Field;
        
        private bool participantInfoSuccessField;
        
        private ParticipantInfoFailureResponse participantResponseField;
        
        private string publicMessageField;

        public string AccountNumber {
            get {
                return this.accountNumberField;
            }
            set {
                this.accountNumberField = value;
            }
        }

        public string businessunit {
            get {
                return this.businessunitField;
            }
            set {
                this.businessunitField = value;
            }
        }

        public string AccountName {
            get {
                return this.accountNameField;
            }
            set {
                this.accountNameField = value;
            }
        }

        public DemographicsResponse Demographics {
            get {
                return this.demographicsField;
            }
            set {
                this.demographicsField = value;
            }
        }

        public AddressResponse Address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }

        public AddressResponse Address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }

        public AddressResponse Address3 {
            get {
                return this.address3Field;
            }
            set {
                this.address3Field = value;
            }
        }

        public AddressResponse Address4 {
            get {
                return this.address4Field;
            }
            set {
                this.address4Field = value;
            }
        }

        public bool participantInfoSuccess {
            get {
                return this.participantInfoSuccessField;
            }
            set {
                this.participantInfoSuccessField = value;
            }
        }

        public ParticipantInfoFailureResponse ParticipantResponse {
            get {
                return this.participantResponseField;
            }
            set {
                this.participantResponseField = value;
            }
        }

        public string publicMessage {
            get {
                return this.publicMessageField;
            }
            set {
                this.publicMessageField = value;
            }
        }
    }
}
