// Stand-in for the host framework: the provider contract, the call data, the status table and the
// event/log service that the host hands to a points-bank provider. Only what the provider uses.
using Maritz.MMS.Entities.Performance;
using Maritz.MMS.Entities.Performance.Interfaces;
using Maritz.MMS.Entities.PointsBank;
using MarsFramework.Entities;
using System;
using System.Collections.Generic;

namespace MarsFramework
{
    /// <summary>
    /// Status table. Each entry reads "code|detail template|status message".
    /// </summary>
    public static class ErrorFields
    {
        public const string SUCCESS = "1000|The request was processed successfully.|Success";
        public const string PROCESS_FAILURE = "1001|The call to {ExternalServiceCallName} failed with code {ErrorCode}: {ErrorDescription}.|Process failure";
        public const string NOT_IMPLEMENTED = "1002|This operation is not implemented by the provider.|Not implemented";
        public const string PARTICIPANT_ERROR = "1003|The participant account was not found or is not valid.|Participant error";
        public const string PAYMENT_POINTS_ERROR = "1004|The account does not have enough points for this payment.|Payment points error";
        public const string PAYMENT_ERROR = "1005|The invoice number or the referenced order is not valid.|Payment error";
        public const string FAILOVER_SUCCESS = "1006|The transaction was already processed by the provider.|Failover success";
        public const string UNKNOWN_ERROR = "1007|The provider reported a failure without a reason.|Unknown error";
        public const string TIMEOUT = "1008|The call to the provider timed out.|Timeout";
        public const string SUBSYTEM_EXCEPTION = "1009|The provider could not be reached.|Subsystem exception";
    }

    /// <summary>
    /// What the host passes to each provider operation.
    /// </summary>
    public class ImplementationDataObject
    {
        public object MethodData { get; set; }
        public ApplicationData appData { get; set; }
        public IEvent iEvent { get; set; }
    }
}

namespace MarsFramework.Entities
{
    /// <summary>
    /// The calling application's attributes, by attribute code.
    /// </summary>
    public class ApplicationData
    {
        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

        public string GetAttributeValueByCd(string attributeCd)
        {
            string value;
            return Attributes.TryGetValue(attributeCd, out value) ? value : null;
        }
    }
}

namespace MarsFramework.Helpers
{
    /// <summary>
    /// The host's event and log service: each entry is written as one line to standard error.
    /// </summary>
    public static class EventServiceHelper
    {
        static readonly Dictionary<string, int> serviceIds = new Dictionary<string, int>();

        public static void MakeLogEntry(string message, IEvent logEvent, string source, object payload, Severity severity)
        {
            Write(logEvent, severity.ToString(), message, payload == null ? "" : payload.GetType().Name);
        }

        public static void MakeLogEntry(string message, IEvent logEvent, Exception exception, string source, Severity severity)
        {
            Write(logEvent, severity.ToString(), message, exception.Message);
        }

        public static void CreateEvent(MMSEvent serviceEvent)
        {
            Write(serviceEvent, serviceEvent.Mode.ToString(), "Event", "");
        }

        public static int GetServiceIdFromServiceCode(string serviceCode)
        {
            lock (serviceIds)
            {
                int serviceId;
                if (!serviceIds.TryGetValue(serviceCode, out serviceId))
                    serviceIds.Add(serviceCode, serviceId = serviceIds.Count + 1);
                return serviceId;
            }
        }

        static void Write(IEvent logEvent, string level, string message, string detail)
        {
            Console.Error.WriteLine("[service {0}] [transaction {1}] {2}: {3} {4}",
                logEvent == null ? "-" : logEvent.ServiceID.ToString(),
                logEvent == null ? "-" : logEvent.TransactionID.ToString(), level, message, detail);
        }
    }
}

namespace MarsFramework.Interfaces
{
    /// <summary>
    /// The contract through which the host calls a points-bank provider.
    /// </summary>
    public interface IPointsBankImpl
    {
        PointBalanceSearchResult PointBalance(ImplementationDataObject data);
        DemographicsSearchResult Demographics(ImplementationDataObject data);
        AccountInfoSearchResult AccountInfo(ImplementationDataObject data);
        RedeemPointsSearchResult RedeemPoints(ImplementationDataObject data);
        ReturnPointsSearchResult ReturnPoints(ImplementationDataObject data);
        CancelPointsSearchResult CancelPoints(ImplementationDataObject data);
        IssuePointsSearchResult IssuePoints(ImplementationDataObject data);
        TransactionSearchResult TransactionHistory(ImplementationDataObject data);
        ReversePointsSearchResult ReversePoints(ImplementationDataObject data);
    }
}
