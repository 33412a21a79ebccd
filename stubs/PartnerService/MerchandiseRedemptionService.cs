// Replacement for the partner's SOAP web service: serves the project's own contract
// IObvifenMerchandiseRedemptionSoap from accounts loaded out of accounts.xml, and keeps a ledger of
// balances, redemptions and returns in memory while it runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Xml.Serialization;

namespace Velviria.PartnerService
{
    [XmlType(Namespace = "http://tempuri.org/")]
    public class Account
    {
        public decimal Balance { get; set; }
        public ParticipantInfoResponse Participant { get; set; }
        [XmlIgnore]
        public List<LedgerEntry> Redemptions { get; } = new List<LedgerEntry>();
        [XmlIgnore]
        public List<LedgerEntry> Returns { get; } = new List<LedgerEntry>();
    }

    public class LedgerEntry
    {
        public string TransactionNumber { get; set; }
        public string InvoiceNumber { get; set; }
        public string OrderId { get; set; }
        public decimal Points { get; set; }
        public decimal ReturnedPoints { get; set; }
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class MerchandiseRedemptionService : IObvifenMerchandiseRedemptionSoap
    {
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        int lastTransactionNumber = 700000;

        public MerchandiseRedemptionService(string accountsFile)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<Account>), new XmlRootAttribute("Accounts") { Namespace = "http://tempuri.org/" });
            using (StreamReader reader = new StreamReader(accountsFile))
            {
                foreach (Account account in (List<Account>)serializer.Deserialize(reader))
                {
                    ParticipantInfoResponse participant = account.Participant;
                    participant.participantInfoSuccess = true;
                    participant.Address1 = Slot(participant.Address1);
                    participant.Address2 = Slot(participant.Address2);
                    participant.Address3 = Slot(participant.Address3);
                    participant.Address4 = Slot(participant.Address4);
                    accounts.Add(participant.AccountNumber, account);
                }
            }
        }

        static void Main()
        {
            using (ServiceHost host = new ServiceHost(new MerchandiseRedemptionService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.xml"))))
            {
                host.Open();
                foreach (System.ServiceModel.Description.ServiceEndpoint endpoint in host.Description.Endpoints)
                    Console.WriteLine("Listening on {0}", endpoint.Address);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>
        /// An address slot is never null: a missing slot, or a missing field, is sent empty.
        /// </summary>
        static AddressResponse Slot(AddressResponse slot)
        {
            slot = slot ?? new AddressResponse();
            foreach (PropertyInfo field in typeof(AddressResponse).GetProperties())
                if (field.GetValue(slot) == null)
                    field.SetValue(slot, "");
            return slot;
        }

        Account Find(string accountNumber)
        {
            Account account = null;
            if (accountNumber != null)
                accounts.TryGetValue(accountNumber, out account);
            return account;
        }

        static string UnknownAccount(string accountNumber)
        {
            return string.Format("Invalid request: wrong account number '{0}'", accountNumber);
        }

        static decimal Points(string amount)
        {
            return decimal.Parse(amount, CultureInfo.InvariantCulture);
        }

        static string Format(decimal points)
        {
            return points.ToString("0.00", CultureInfo.InvariantCulture);
        }

        string NextTransactionNumber()
        {
            return (++lastTransactionNumber).ToString(CultureInfo.InvariantCulture);
        }

        public ParticipantInfoResponse getParticipantInfoRequest(AccountRequest accountRequest)
        {
            lock (accounts)
            {
                Account account = Find(accountRequest.accountNumber);
                if (account == null)
                    return new ParticipantInfoResponse
                    {
                        AccountNumber = accountRequest.accountNumber,
                        ParticipantResponse = new ParticipantInfoFailureResponse { accountNumberError = true, failureMessage = UnknownAccount(accountRequest.accountNumber) }
                    };
                return account.Participant;
            }
        }

        public PointBalanceResponse getPointBalanceRequest(AccountRequest accountRequest)
        {
            lock (accounts)
            {
                Account account = Find(accountRequest.accountNumber);
                if (account == null)
                    return new PointBalanceResponse
                    {
                        accountNumber = accountRequest.accountNumber,
                        PointBalanceFailure = new PointBalanceFailureResponse { accountNumberError = true, failureMessage = UnknownAccount(accountRequest.accountNumber) }
                    };
                return new PointBalanceResponse
                {
                    accountNumber = account.Participant.AccountNumber,
                    businessunit = account.Participant.businessunit,
                    pointBalance = Format(account.Balance),
                    pointBalanceSuccess = true
                };
            }
        }

        public RedeemPointsResponse doRedeemPointsRequest(RedeemPointsRequest redeem)
        {
            lock (accounts)
            {
                RedeemPointsResponse response = new RedeemPointsResponse
                {
                    accountNumber = redeem.accountRequest.accountNumber,
                    invoiceNumber = redeem.invoiceNumber,
                    referencedOrderId = redeem.referencedOrderId,
                    pointRedemptionAmount = redeem.pointRedemptionAmount
                };
                RedeemPointsResponse Fail(RedeemPointsFailureResponse failure)
                {
                    response.RedeemPointsFailure = failure;
                    return response;
                }

                Account account = Find(redeem.accountRequest.accountNumber);
                if (account == null)
                    return Fail(new RedeemPointsFailureResponse { accountNumberError = true, failureMessage = UnknownAccount(redeem.accountRequest.accountNumber) });
                response.businessunit = account.Participant.businessunit;
                if (string.IsNullOrWhiteSpace(redeem.invoiceNumber))
                    return Fail(new RedeemPointsFailureResponse { invoiceNumberError = "true", failureMessage = "Invalid request: an invoice number is required" });
                LedgerEntry earlier = account.Redemptions.Find(entry => entry.InvoiceNumber == redeem.invoiceNumber);
                if (earlier != null)
                    return Fail(new RedeemPointsFailureResponse
                    {
                        preexistingTransactionError = "true",
                        preexistingAuthorizationCode = earlier.TransactionNumber,
                        failureMessage = string.Format("Invoice {0} was already redeemed as transaction {1}", redeem.invoiceNumber, earlier.TransactionNumber)
                    });
                decimal points = Points(redeem.pointRedemptionAmount);
                if (points > account.Balance)
                    return Fail(new RedeemPointsFailureResponse
                    {
                        insufficientPointsError = "true",
                        failureMessage = string.Format("Insufficient points: {0} requested, {1} available", redeem.pointRedemptionAmount, Format(account.Balance))
                    });

                account.Balance -= points;
                response.transactionNumber = NextTransactionNumber();
                account.Redemptions.Add(new LedgerEntry { TransactionNumber = response.transactionNumber, InvoiceNumber = redeem.invoiceNumber, OrderId = redeem.referencedOrderId, Points = points });
                response.redeemPointsSuccess = true;
                return response;
            }
        }

        public ReturnPointsResponse doReturnPointsRequest(ReturnPointsRequest resq)
        {
            lock (accounts)
            {
                ReturnPointsResponse response = new ReturnPointsResponse
                {
                    accountNumber = resq.accountRequest.accountNumber,
                    invoiceNumber = resq.invoiceNumber,
                    referencedOrderId = resq.referencedOrderId,
                    pointReturnAmount = resq.pointReturnAmount
                };
                ReturnPointsResponse Fail(ReturnPointsFailureResponse failure)
                {
                    response.ReturnPointsFailureResponse = failure;
                    return response;
                }

                Account account = Find(resq.accountRequest.accountNumber);
                if (account == null)
                    return Fail(new ReturnPointsFailureResponse { accountNumberError = true, failureMessage = UnknownAccount(resq.accountRequest.accountNumber) });
                response.businessunit = account.Participant.businessunit;
                LedgerEntry redemption = account.Redemptions.Find(entry => entry.OrderId == resq.referencedOrderId);
                if (redemption == null)
                    return Fail(new ReturnPointsFailureResponse { referencedOrderIdError = true, failureMessage = string.Format("No redemption with order id '{0}'", resq.referencedOrderId) });
                LedgerEntry earlier = account.Returns.Find(entry => entry.InvoiceNumber == resq.invoiceNumber);
                if (earlier != null)
                    return Fail(new ReturnPointsFailureResponse
                    {
                        preexistingTransactionError = true,
                        preexistingTransactionNumber = earlier.TransactionNumber,
                        failureMessage = string.Format("Invoice {0} was already returned as transaction {1}", resq.invoiceNumber, earlier.TransactionNumber)
                    });
                decimal points = Points(resq.pointReturnAmount);
                decimal returnable = redemption.Points - redemption.ReturnedPoints;
                if (points > returnable)
                    return Fail(new ReturnPointsFailureResponse
                    {
                        insufficientReturnablePointsError = true,
                        failureMessage = string.Format("Only {0} points of order {1} can still be returned", Format(returnable), resq.referencedOrderId)
                    });

                account.Balance += points;
                redemption.ReturnedPoints += points;
                response.transactionNumber = NextTransactionNumber();
                account.Returns.Add(new LedgerEntry { TransactionNumber = response.transactionNumber, InvoiceNumber = resq.invoiceNumber, OrderId = resq.referencedOrderId, Points = points });
                response.returnPointsSuccess = true;
                return response;
            }
        }
    }
}
