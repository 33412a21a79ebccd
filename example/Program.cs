// The host's part of a run: builds the call data as the host does, calls one operation of the
// provider and prints its result.
using Maritz.MMS.Entities.Participant;
using Maritz.MMS.Entities.Performance;
using Maritz.MMS.Entities.PointsBank;
using MarsFramework;
using MarsFramework.Entities;
using MarsFramework.Interfaces;
using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using Velviria;

namespace Example
{
    static class Program
    {
        const string Usage = @"Usage:
  Example.exe PointBalance|Demographics|AccountInfo|TransactionHistory|ReversePoints|IssuePoints <account>
  Example.exe RedeemPoints <account> <points> <cash> <invoice> <orderId> <description>
  Example.exe ReturnPoints|CancelPoints <account> <points> <invoice> <originalOrderId> <description>";

        /// <summary>
        /// Returns 1 after printing the usage when the operation is unknown or the account is
        /// missing. Returns 0 after any completed call, whether or not it gave a result.
        /// </summary>
        static int Main(string[] args)
        {
            // The first argument must match a method name of IPointsBankImpl exactly, since
            // GetMethod compares names case-sensitively. With fewer than two arguments the lookup
            // is skipped, so MethodData is never reached without an account.
            MethodInfo operation = args.Length < 2 ? null : typeof(IPointsBankImpl).GetMethod(args[0]);
            if (operation == null)
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }

            ApplicationData appData = new ApplicationData();
            // AppSettings gives null for a key that is missing from the configuration file, and
            // that null is stored as the attribute value.
            appData.Attributes["ProgramId"] = ConfigurationManager.AppSettings["ProgramId"];
            appData.Attributes["ClientIdentifier"] = ConfigurationManager.AppSettings["ClientIdentifier"];
            ImplementationDataObject data = new ImplementationDataObject
            {
                MethodData = MethodData(args),
                appData = appData,
                iEvent = new MMSEvent { TransactionID = Guid.NewGuid(), ClientName = "Example" }
            };

            using (VelviriaPointBankService provider = new VelviriaPointBankService())
            {
                // The call goes through reflection, so an exception thrown inside the provider
                // arrives wrapped in a TargetInvocationException.
                object result = operation.Invoke(provider, new object[] { data });
                if (result == null)
                    Console.WriteLine("{0} gave no result.", args[0]);
                else
                    new XmlSerializer(result.GetType()).Serialize(Console.Out, result);
                Console.WriteLine();
            }
            return 0;
        }

        /// <summary>
        /// Chooses the shape of the method data from the operation name. The three order operations
        /// get their options objects, and every other operation gets the bare ParticipantIdentity
        /// built from args[1].
        /// </summary>
        static object MethodData(string[] args)
        {
            ParticipantIdentity participant = new ParticipantIdentity { accountIdentifier = args[1] };
            switch (args[0])
            {
                case "RedeemPoints":
                    // For example, RedeemPoints 100200 100 0.50 INV-1 ORD-1 Pump gives 100 points,
                    // 0.50 cash, invoice INV-1 and current order ORD-1. The cash is parsed with
                    // the invariant culture, so the dot is the decimal separator under any locale.
                    return new RedeemPointsSearchOptions
                    {
                        participantIdentity = participant,
                        redemptionDetails = new RedemptionDetails
                        {
                            orderInformation = new OrderInformation { currentOrderId = args[5] },
                            redemptionInformation = new PointsInformation { pointAmount = int.Parse(args[2]), supplementalCashAmount = decimal.Parse(args[3], CultureInfo.InvariantCulture), invoiceId = args[4], pointDescription = args[6] }
                        }
                    };
                case "ReturnPoints":
                    return new ReturnPointsSearchOptions
                    {
                        participantIdentity = participant,
                        returnDetails = new ReturnDetails { returnOrderInformation = OriginalOrder(args), returnInformation = Points(args) }
                    };
                case "CancelPoints":
                    return new CancelPointsSearchOptions
                    {
                        participantIdentity = participant,
                        cancelDetails = new CancelDetails { cancelOrderInformation = OriginalOrder(args), cancelInformation = Points(args) }
                    };
                default:
                    return participant;
            }
        }

        /// <summary>
        /// Return and cancel share one argument layout, so both read the original order id from
        /// args[4].
        /// </summary>
        static OrderInformation OriginalOrder(string[] args)
        {
            return new OrderInformation { originalOrderId = args[4] };
        }

        /// <summary>
        /// For example, ReturnPoints 100200 40 RET-1 ORD-1 Damaged gives 40 points, invoice RET-1
        /// and description Damaged. supplementalCashAmount is never set and stays 0.
        /// </summary>
        static PointsInformation Points(string[] args)
        {
            return new PointsInformation { pointAmount = int.Parse(args[2]), invoiceId = args[3], pointDescription = args[5] };
        }
    }
}
