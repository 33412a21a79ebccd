/*
 * Drives each provider operation through the same ImplementationDataObject shape that the host
 * builds, then checks the status codes and values the provider maps back. xUnit makes a new
 * instance of the class for every test. The constructor therefore opens a host over a new
 * MerchandiseRedemptionService, and Dispose disposes the provider and aborts that host, so
 * redemptions made in one test never reach the balances seen by another. Expected codes come from
 * the ErrorFields entries through Code rather than being written as numbers. Effects on the ledger
 * are checked by a second call, PointBalance through Balance.
 */
using Maritz.MMS.Entities;
using Maritz.MMS.Entities.Core;
using Maritz.MMS.Entities.Participant;
using Maritz.MMS.Entities.Performance;
using Maritz.MMS.Entities.PointsBank;
using MarsFramework;
using MarsFramework.Entities;
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Velviria.PartnerService;
using Xunit;

namespace Velviria.Tests
{
    /// <summary>
    /// Each test calls the provider as the host does, against the partner replacement hosted here
    /// on the address of this assembly's App.config, with a fresh ledger from accounts.xml.
    /// </summary>
    public class ProviderTests : IDisposable
    {
        /// <summary>
        /// The service instance is handed to ServiceHost, which WCF allows only with the
        /// single-instance mode the class declares. Its in-memory ledger lives exactly as long as
        /// this test object.
        /// </summary>
        readonly ServiceHost partner = new ServiceHost(new MerchandiseRedemptionService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.xml")));
        readonly VelviriaPointBankService provider = new VelviriaPointBankService();

        public ProviderTests()
        {
            partner.Open();
        }

        public void Dispose()
        {
            provider.Dispose();
            // Abort tears the host down without waiting for open calls. Calling it again returns
            // quietly, which matters after PartnerNotReachableGivesSubsystemException has already
            // aborted the host.
            partner.Abort();
        }

        /// <summary>
        /// Fixed program and client attributes stand in for the configuration that Program reads.
        /// The method data may be null, as the not-implemented test passes.
        /// </summary>
        static ImplementationDataObject Request(object methodData)
        {
            ApplicationData appData = new ApplicationData();
            appData.Attributes["ProgramId"] = "TESTPROGRAM";
            appData.Attributes["ClientIdentifier"] = "TESTCLIENT";
            return new ImplementationDataObject
            {
                MethodData = methodData,
                appData = appData,
                iEvent = new MMSEvent { TransactionID = Guid.NewGuid(), ClientName = "Tests" }
            };
        }

        /// <summary>
        /// Takes the text before the first bar of a status entry. For example, SUCCESS gives 1000
        /// and PAYMENT_POINTS_ERROR gives 1004.
        /// </summary>
        static int Code(string errorField)
        {
            return int.Parse(errorField.Split('|')[0]);
        }

        static ImplementationDataObject Account(string account)
        {
            return Request(new ParticipantIdentity { accountIdentifier = account });
        }

        /// <summary>
        /// The balance comes back as text, so assertions compare strings such as "1420" rather than
        /// numbers.
        /// </summary>
        string Balance(string account)
        {
            return provider.PointBalance(Account(account)).participant.pointBalance.pointBalance;
        }

        /// <summary>
        /// The order id is sent as currentOrderId. Return and cancel later refer to it as
        /// originalOrderId, and the partner matches returns to redemptions by that id.
        /// </summary>
        RedeemPointsSearchResult Redeem(string account, int points, string invoice, string orderId)
        {
            return provider.RedeemPoints(Request(new RedeemPointsSearchOptions
            {
                participantIdentity = new ParticipantIdentity { accountIdentifier = account },
                redemptionDetails = new RedemptionDetails
                {
                    orderInformation = new OrderInformation { currentOrderId = orderId },
                    redemptionInformation = new PointsInformation { pointAmount = points, supplementalCashAmount = 0.5m, invoiceId = invoice, pointDescription = "Sump pump" }
                }
            }));
        }

        /// <summary>
        /// The invoice is what the partner checks for duplicate returns, so each return in a test
        /// needs its own invoice.
        /// </summary>
        ReturnPointsSearchResult Return(string account, int points, string invoice, string orderId)
        {
            return provider.ReturnPoints(Request(new ReturnPointsSearchOptions
            {
                participantIdentity = new ParticipantIdentity { accountIdentifier = account },
                returnDetails = new ReturnDetails
                {
                    returnOrderInformation = new OrderInformation { originalOrderId = orderId },
                    returnInformation = new PointsInformation { pointAmount = points, invoiceId = invoice, pointDescription = "Damaged" }
                }
            }));
        }

        [Fact]
        public void TransactionHistoryAndReversePointsAnswerNotImplemented()
        {
            Assert.Equal(Code(ErrorFields.NOT_IMPLEMENTED), provider.TransactionHistory(Request(null)).status.StatusCode);
            Assert.Equal(Code(ErrorFields.NOT_IMPLEMENTED), provider.ReversePoints(Request(null)).status.StatusCode);
        }

        [Fact]
        public void PointBalanceIsCutAtTheDot()
        {
            PointBalanceSearchResult result = provider.PointBalance(Account("100200"));

            Assert.Equal(Code(ErrorFields.SUCCESS), result.status.StatusCode);
            // The partner replacement formats balances with two decimals, and the expected value
            // has no fraction.
            Assert.Equal("1520", result.participant.pointBalance.pointBalance);
        }

        [Fact]
        public void DemographicsGivesNamePhonesAndTheFirstAddress()
        {
            DemographicsSearchResult result = provider.Demographics(Account("100200"));

            Assert.Equal(Code(ErrorFields.SUCCESS), result.status.StatusCode);
            ParticipantDemographics demographics = result.participant.contactInformation.contactInformation;
            Assert.Equal("Jane", demographics.contactName.firstName);
            Assert.Equal("jane.doe@example.com", demographics.emailAddress);
            // Assert.Equal on two sequences compares them element by element, so this checks the
            // order of the numbers as well as which ones are present.
            Assert.Equal(new[] { "555-0102", "555-0101", "555-0103" }, demographics.contactNumbers.Select(number => number.phoneNumber));
            // Assert.Single fails unless exactly one address is present and returns that address.
            Address address = Assert.Single(demographics.addresses);
            Assert.Equal("12 Harbor Road", address.addressLine1);
            Assert.Equal("Suite 200", address.addressLine2);
            Assert.Equal("STATEMENT", address.addressType);
            Assert.Equal("62701", address.postalCode);
            // Single fails if no account parameter, or more than one, is named ProductSegment.
            Assert.Equal("SUMP", result.participant.participantIdentity.accountParms.Single(parm => parm.parmName == "ProductSegment").parmValue);
        }

        [Fact]
        public void AccountInfoGivesNameBalanceAndTheFilledAddresses()
        {
            AccountInfoSearchResult result = provider.AccountInfo(Account("100300"));

            Assert.Equal(Code(ErrorFields.SUCCESS), result.status.StatusCode);
            Assert.Equal("100300", result.participant.participantIdentity.accountIdentifier);
            Assert.Equal("Northside Heating and Air", result.participant.participantConfigurations.accountName);
            Assert.Equal("250", result.participant.pointBalance.pointBalance);
            // Joining line and type into one string lets a single sequence assertion check both
            // fields and their order for every address.
            Assert.Equal(new[] { "PO Box 77|NICKNAME", "9 North Avenue|STATEMENT", "1 Ledger Lane|NICKNAME" },
                result.participant.contactInformation.contactInformation.addresses.Select(address => address.addressLine1 + "|" + address.addressType));
        }

        [Fact]
        public void RedeemPointsDebitsTheBalance()
        {
            RedeemPointsSearchResult result = Redeem("100200", 100, "INV-1", "ORD-1");

            Assert.Equal(Code(ErrorFields.SUCCESS), result.status.StatusCode);
            Assert.False(string.IsNullOrEmpty(result.transactionInformation.transactionReferenceCode));
            // 1520 before the redemption, minus 100, gives 1420.
            Assert.Equal("1420", Balance("100200"));
        }

        [Fact]
        public void ReturnPointsCreditsTheBalance()
        {
            Redeem("100200", 100, "INV-1", "ORD-1");
            ReturnPointsSearchResult result = Return("100200", 40, "RET-1", "ORD-1");

            Assert.Equal(Code(ErrorFields.SUCCESS), result.status.StatusCode);
            Assert.False(string.IsNullOrEmpty(result.transactionInformation.transactionReferenceCode));
            // 1520 minus 100 redeemed, plus 40 returned, gives 1460. Only 60 of that order's
            // points remain returnable.
            Assert.Equal("1460", Balance("100200"));
        }

        [Fact]
        public void CancelPointsCreditsTheBalance()
        {
            Redeem("100200", 100, "INV-1", "ORD-1");
            CancelPointsSearchResult result = provider.CancelPoints(Request(new CancelPointsSearchOptions
            {
                participantIdentity = new ParticipantIdentity { accountIdentifier = "100200" },
                cancelDetails = new CancelDetails
                {
                    cancelOrderInformation = new OrderInformation { originalOrderId = "ORD-1" },
                    cancelInformation = new PointsInformation { pointAmount = 100, invoiceId = "CAN-1", pointDescription = "Cancelled" }
                }
            }));

            Assert.Equal(Code(ErrorFields.SUCCESS), result.status.StatusCode);
            Assert.False(string.IsNullOrEmpty(result.transactionInformation.transactionReferenceCode));
            // Cancelling the full 100 points of ORD-1 restores the starting 1520.
            Assert.Equal("1520", Balance("100200"));
        }

        [Fact]
        public void PartnerFailuresMapToTheirStatuses()
        {
            ServiceStatus unknownAccount = provider.PointBalance(Account("999999")).status;
            Assert.Equal(Code(ErrorFields.PARTICIPANT_ERROR), unknownAccount.StatusCode);
            // The partner's failure text reaches DisplayMessage unchanged; it is the message the
            // partner replacement builds in UnknownAccount.
            Assert.Equal("Invalid request: wrong account number '999999'", unknownAccount.DisplayMessage);

            // Account 100300 holds 250, so asking for 251 fails. The next line confirms nothing
            // was debited.
            Assert.Equal(Code(ErrorFields.PAYMENT_POINTS_ERROR), Redeem("100300", 251, "INV-9", "ORD-9").status.StatusCode);
            Assert.Equal("250", Balance("100300"));

            // The partner finds the earlier redemption by invoice INV-2 and reports it as
            // preexisting with its transaction number. That is why the repeat gives
            // FAILOVER_SUCCESS with the same reference code, and the balance falls only once: 1520
            // − 10 = 1510.
            string firstCode = Redeem("100200", 10, "INV-2", "ORD-2").transactionInformation.transactionReferenceCode;
            RedeemPointsSearchResult repeated = Redeem("100200", 10, "INV-2", "ORD-2");
            Assert.Equal(Code(ErrorFields.FAILOVER_SUCCESS), repeated.status.StatusCode);
            Assert.Equal(firstCode, repeated.transactionInformation.transactionReferenceCode);
            Assert.Equal("1510", Balance("100200"));

            // No redemption on the account has order NO-SUCH-ORDER, so the partner reports a
            // referenced order error, which maps to PAYMENT_ERROR.
            Assert.Equal(Code(ErrorFields.PAYMENT_ERROR), Return("100200", 10, "RET-9", "NO-SUCH-ORDER").status.StatusCode);
        }

        [Fact]
        public void PartnerNotReachableGivesSubsystemException()
        {
            // Nothing listens on the partner address after this, so the provider's call cannot
            // connect.
            partner.Abort();

            Assert.Equal(Code(ErrorFields.SUBSYTEM_EXCEPTION), provider.PointBalance(Account("100200")).status.StatusCode);
        }

        [Fact]
        public void RedeemWithMethodDataOfTheWrongTypeGivesProcessFailure()
        {
            // RedeemPoints gets a ParticipantIdentity where it expects RedeemPointsSearchOptions.
            ServiceStatus status = provider.RedeemPoints(Request(new ParticipantIdentity { accountIdentifier = "100200" })).status;

            Assert.Equal(Code(ErrorFields.PROCESS_FAILURE), status.StatusCode);
            // The expected text is the PROCESS_FAILURE template with Velviria, 1001 and
            // ProcessingError filled in for its three placeholders.
            Assert.Equal("The call to Velviria failed with code 1001: ProcessingError.", Assert.Single(status.DetailedMessage));
        }
    }
}
