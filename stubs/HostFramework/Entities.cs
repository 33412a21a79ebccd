// Stand-in for the host framework's entities: events, statuses, participants, and the options and
// results of the points-bank operations. Plain classes with only the members the provider uses.
using Maritz.MMS.Entities.Core;
using Maritz.MMS.Entities.Participant;
using System;
using System.Collections.ObjectModel;

namespace Maritz.MMS.Entities
{
    public class ServiceStatus
    {
        public int StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public string DisplayMessage { get; set; }
        public Collection<string> DetailedMessage { get; set; }
    }
}

namespace Maritz.MMS.Entities.Performance.Interfaces
{
    public interface IEvent
    {
        Guid EventID { get; set; }
        Guid TransactionID { get; set; }
        MMSEvent ParentEvent { get; set; }
        int ServiceID { get; set; }
        string ClientName { get; set; }
        DateTime StartDateTime { get; set; }
        DateTime EndDateTime { get; set; }
        Mode Mode { get; set; }
    }
}

namespace Maritz.MMS.Entities.Performance
{
    using Maritz.MMS.Entities.Performance.Interfaces;

    public enum Mode { InProgress, Complete, Failure }

    public enum Severity { Information, Critical }

    public class MMSEvent : IEvent
    {
        public Guid EventID { get; set; }
        public Guid TransactionID { get; set; }
        public MMSEvent ParentEvent { get; set; }
        public int ServiceID { get; set; }
        public string ClientName { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public Mode Mode { get; set; }
    }
}

namespace Maritz.MMS.Entities.Core
{
    public class ContactName
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string middleInitial { get; set; }
    }

    public class ContactNumber
    {
        public string phoneNumber { get; set; }
    }

    public class Address
    {
        public string addressType { get; set; }
        public string addressNickName { get; set; }
        public string addressLine1 { get; set; }
        public string addressLine2 { get; set; }
        public string city { get; set; }
        public string stateProvince { get; set; }
        public string postalCode { get; set; }
        public string countryCode { get; set; }
    }
}

namespace Maritz.MMS.Entities.Participant
{
    using Maritz.MMS.Entities.PointsBank;

    public class Participant
    {
        public ParticipantIdentity participantIdentity { get; set; }
        public IndividualInformation contactInformation { get; set; }
        public ParticipantPointBalance pointBalance { get; set; }
        public ParticipantConfigurations participantConfigurations { get; set; }
    }

    public class ParticipantIdentity
    {
        public string accountIdentifier { get; set; }
        public Collection<AccountParm> accountParms { get; set; }
    }

    public class AccountParm
    {
        public string parmName { get; set; }
        public string parmValue { get; set; }
    }

    public class IndividualInformation
    {
        public ParticipantDemographics contactInformation { get; set; }
    }

    public class ParticipantDemographics
    {
        public ContactName contactName { get; set; }
        public string emailAddress { get; set; }
        public Collection<ContactNumber> contactNumbers { get; set; }
        public Collection<Address> addresses { get; set; }
    }

    public class ParticipantConfigurations
    {
        public string accountName { get; set; }
    }
}

namespace Maritz.MMS.Entities.PointsBank
{
    using Participant = Maritz.MMS.Entities.Participant.Participant;

    public class ParticipantPointBalance
    {
        public string pointBalance { get; set; }
    }

    public class TransactionInformation
    {
        public string transactionReferenceCode { get; set; }
    }

    public class OrderInformation
    {
        public string currentOrderId { get; set; }
        public string originalOrderId { get; set; }
    }

    public class PointsInformation
    {
        public int pointAmount { get; set; }
        public decimal supplementalCashAmount { get; set; }
        public string invoiceId { get; set; }
        public string pointDescription { get; set; }
    }

    public class RedemptionDetails
    {
        public OrderInformation orderInformation { get; set; }
        public PointsInformation redemptionInformation { get; set; }
    }

    public class ReturnDetails
    {
        public OrderInformation returnOrderInformation { get; set; }
        public PointsInformation returnInformation { get; set; }
    }

    public class CancelDetails
    {
        public OrderInformation cancelOrderInformation { get; set; }
        public PointsInformation cancelInformation { get; set; }
    }

    public class RedeemPointsSearchOptions
    {
        public ParticipantIdentity participantIdentity { get; set; }
        public RedemptionDetails redemptionDetails { get; set; }
    }

    public class ReturnPointsSearchOptions
    {
        public ParticipantIdentity participantIdentity { get; set; }
        public ReturnDetails returnDetails { get; set; }
    }

    public class CancelPointsSearchOptions
    {
        public ParticipantIdentity participantIdentity { get; set; }
        public CancelDetails cancelDetails { get; set; }
    }

    public class SearchResult
    {
        public ServiceStatus status { get; set; }
    }

    public class PointBalanceSearchResult : SearchResult
    {
        public Participant participant { get; set; }
    }

    public class DemographicsSearchResult : SearchResult
    {
        public Participant participant { get; set; }
    }

    public class AccountInfoSearchResult : SearchResult
    {
        public Participant participant { get; set; }
    }

    public class RedeemPointsSearchResult : SearchResult
    {
        public TransactionInformation transactionInformation { get; set; }
        public RedemptionDetails redemptionDetails { get; set; }
    }

    public class ReturnPointsSearchResult : SearchResult
    {
        public TransactionInformation transactionInformation { get; set; }
        public ReturnDetails returnDetails { get; set; }
    }

    public class CancelPointsSearchResult : SearchResult
    {
        public TransactionInformation transactionInformation { get; set; }
    }

    public class IssuePointsSearchResult : SearchResult
    {
    }

    public class TransactionSearchResult : SearchResult
    {
    }

    public class ReversePointsSearchResult : SearchResult
    {
    }
}
