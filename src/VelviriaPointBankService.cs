using MarsFramework;
using MarsFramework.Entities;
using MarsFramework.Helpers;
using MarsFramework.Interfaces;
using Maritz.MMS.Entities;
using Maritz.MMS.Entities.Core;
using Maritz.MMS.Entities.Participant;
using Maritz.MMS.Entities.PointsBank;
using Maritz.MMS.Entities.Performance;
using Maritz.MMS.Entities.Performance.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;


namespace Velviria
{
    /// <summary>
    /// The VelviriaPointBankService has all the functionality specific to Velviria Point Bank services. 
    /// This PointBank is for Velviria. 
    /// The 2 applications that uses this Point Bank is "Sump Pump" and "Dealer Appreciation".
    /// 
    /// All methods in this point bank are built against the velviria web service sepcs provided.
    /// </summary>
    [Serializable]
    public class VelviriaPointBankService : MarshalByRefObject, IPointsBankImpl, IDisposable
    {

        #region --Private Variables--
        private IEvent marsEvent;
        private IEvent providerEvent;
        #endregion


        #region --Service methods--

        /// <summary>
        /// PointBalance service call will invoke this method, which in turn invokes the getPointBalanceRequest method of the Velviria web service
        /// and returns account status along with the PointBalance.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public PointBalanceSearchResult PointBalance(ImplementationDataObject data)
        {
            PointBalanceSearchResult pointBalanceResponse = null;
            try
            {
                // A MethodData object of the wrong type arrives as null through "as". That null is
                // passed on rather than rejected.
                pointBalanceResponse = PointBalance(data.MethodData as ParticipantIdentity, data.appData, data.iEvent);
            }

            catch (System.Exception exc)
            {
                // Any exception that escapes the inner call becomes a PROCESS_FAILURE result, so
                // the caller always gets a status instead of a fault.
                pointBalanceResponse = new PointBalanceSearchResult();
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ExternalServiceCallName", "Velviria");
                // The ErrorCode placeholder in the template is filled with the numeric code of
                // PROCESS_FAILURE itself.
                parameters.Add("ErrorCode", GetStatusCodeFromErrorMessage(ErrorFields.PROCESS_FAILURE).ToString());
                parameters.Add("ErrorDescription", "ProcessingError");
                pointBalanceResponse.status = PopulateStatus(ErrorFields.PROCESS_FAILURE, parameters, true);
                // The exception is logged against marsEvent, which only holds this request's event
                // if the inner call got far enough to set it.
                EventServiceHelper.MakeLogEntry("ProcessingError", marsEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);

                return pointBalanceResponse;
            }

            return pointBalanceResponse;
        }

        /// <summary>
        /// Demographics service call will invoke this method, which internally calls the getParticipantInfoRequest method of the Velviria web service
        /// and returns the accounts demographics.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public DemographicsSearchResult Demographics(ImplementationDataObject data)
        {
            DemographicsSearchResult demographicsResponse = null;
            try
            {
                demographicsResponse = Demographics(data.MethodData as ParticipantIdentity, data.appData, data.iEvent);
            }

            catch (System.Exception exc)
            {
                // Any escaping exception becomes a PROCESS_FAILURE result, as in PointBalance.
                demographicsResponse = new DemographicsSearchResult();
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ExternalServiceCallName", "Velviria");
                parameters.Add("ErrorCode", GetStatusCodeFromErrorMessage(ErrorFields.PROCESS_FAILURE).ToString());
                parameters.Add("ErrorDescription", "ProcessingError");
                demographicsResponse.status = PopulateStatus(ErrorFields.PROCESS_FAILURE, parameters, true);
                EventServiceHelper.MakeLogEntry("ProcessingError", marsEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);

                return demographicsResponse;
            }

            return demographicsResponse;
        }

        /// <summary>
        /// AccountInfo service call will invoke this method, which again will call the getParticipantInfoRequest and getPointBalanceRequest methods of the Velviria web service
        /// and returns the accounts demographics, accountn status, point balance etc.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public AccountInfoSearchResult AccountInfo(ImplementationDataObject data)
        {
            AccountInfoSearchResult accountInfoResponse = null;
            try
            {
                accountInfoResponse = AccountInfo(data.MethodData as ParticipantIdentity, data.appData, data.iEvent);
            }

            catch (System.Exception exc)
            {
                // Any escaping exception becomes a PROCESS_FAILURE result, as in PointBalance.
                accountInfoResponse = new AccountInfoSearchResult();
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ExternalServiceCallName", "Velviria");
                parameters.Add("ErrorCode", GetStatusCodeFromErrorMessage(ErrorFields.PROCESS_FAILURE).ToString());
                parameters.Add("ErrorDescription", "ProcessingError");
                accountInfoResponse.status = PopulateStatus(ErrorFields.PROCESS_FAILURE, parameters, true);
                EventServiceHelper.MakeLogEntry("ProcessingError", marsEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);

                return accountInfoResponse;
            }

            return accountInfoResponse;
        }

        /// <summary>
        /// RedeemPoint service call will invoke this method, which internally calls the DoRedeemPointsRequest method of the Velviria web service.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public RedeemPointsSearchResult RedeemPoints(ImplementationDataObject data)
        {
            RedeemPointsSearchResult redeemPointResponse = null;
            try
            {
                redeemPointResponse = RedeemPoints(data.MethodData as RedeemPointsSearchOptions, data.appData, data.iEvent);
            }

            catch (System.Exception exc)
            {
                // Any escaping exception becomes a PROCESS_FAILURE result. The caller cannot tell
                // from the status whether points were debited at the partner.
                redeemPointResponse = new RedeemPointsSearchResult();
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ExternalServiceCallName", "Velviria");
                parameters.Add("ErrorCode", GetStatusCodeFromErrorMessage(ErrorFields.PROCESS_FAILURE).ToString());
                parameters.Add("ErrorDescription", "ProcessingError");
                redeemPointResponse.status = PopulateStatus(ErrorFields.PROCESS_FAILURE, parameters, true);
                EventServiceHelper.MakeLogEntry("ProcessingError", marsEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);

                return redeemPointResponse;
            }

            return redeemPointResponse;
        }

        /// <summary>
        /// ReturnPoint service call will invoke this method, which internally calls the DoReturnPointsRequest method of the Velviria web service.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ReturnPointsSearchResult ReturnPoints(ImplementationDataObject data)
        {
            ReturnPointsSearchResult returnPointResponse = null;
            try
            {
                returnPointResponse = ReturnPoints(data.MethodData as ReturnPointsSearchOptions, data.appData, data.iEvent);
            }

            catch (System.Exception exc)
            {
                // Any escaping exception becomes a PROCESS_FAILURE result, as in RedeemPoints.
                returnPointResponse = new ReturnPointsSearchResult();
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ExternalServiceCallName", "Velviria");
                parameters.Add("ErrorCode", GetStatusCodeFromErrorMessage(ErrorFields.PROCESS_FAILURE).ToString());
                parameters.Add("ErrorDescription", "ProcessingError");
                returnPointResponse.status = PopulateStatus(ErrorFields.PROCESS_FAILURE, parameters, true);
                EventServiceHelper.MakeLogEntry("ProcessingError", marsEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);

                return returnPointResponse;
            }

            return returnPointResponse;
        }

        /// <summary>
        /// CancelPoint service call will invoke this method, which internally calls the DoReturnPointsRequest method of the Velviria web service.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public CancelPointsSearchResult CancelPoints(ImplementationDataObject data)
        {

            CancelPointsSearchResult cancelPointResponse = null;
            try
            {
                cancelPointResponse = CancelPoints(data.MethodData as CancelPointsSearchOptions, data.appData, data.iEvent);
            }

            catch (System.Exception exc)
            {
                // Any escaping exception becomes a PROCESS_FAILURE result, as in RedeemPoints.
                cancelPointResponse = new CancelPointsSearchResult();
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ExternalServiceCallName", "Velviria");
                parameters.Add("ErrorCode", GetStatusCodeFromErrorMessage(ErrorFields.PROCESS_FAILURE).ToString());
                parameters.Add("ErrorDescription", "ProcessingError");
                cancelPointResponse.status = PopulateStatus(ErrorFields.PROCESS_FAILURE, parameters, true);
                EventServiceHelper.MakeLogEntry("ProcessingError", marsEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);

                return cancelPointResponse;
            }

            return cancelPointResponse;
        }

        /// <summary>
        /// Issues points for a specified participant. In Dealer Appreciation, this will be used to issue Challenge pay-outs, Power Pass pay-outs, and Parent/Child relationship pay-outs. 
        /// 
        /// This service is not available for ParticipantIdentity, so, it can not be implemented.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public IssuePointsSearchResult IssuePoints(ImplementationDataObject data)
        {
            IssuePointsSearchResult issuePointResponse = null;
            try
            {
            }

            catch (System.Exception)
            {
                issuePointResponse = new IssuePointsSearchResult();
                return issuePointResponse;
            }

            return issuePointResponse;
        }

        /// <summary>
        /// Returns list of transactions (debits, credits, and returns) for the specified participant within the given date range. 
        /// Not supported by this provider; a not-implemented status is returned.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public TransactionSearchResult TransactionHistory(ImplementationDataObject data)
        {
            TransactionSearchResult transactionResponse = null;
            try
            {
                // No partner call is made. The request event is still set so the not-implemented
                // response is logged under it.
                marsEvent = data.iEvent;
                transactionResponse = new TransactionSearchResult();
                // NOT_IMPLEMENTED is returned as a status, not thrown, so callers get a normal
                // response.
                transactionResponse.status = PopulateStatus(ErrorFields.NOT_IMPLEMENTED, null, true);
                EventServiceHelper.MakeLogEntry("TransactionHistoryResponse", marsEvent, AppDomain.CurrentDomain.FriendlyName, transactionResponse, Severity.Information);
            }
            catch  
            {
                throw;
            }

            return transactionResponse;
        }

        /// <summary>
        /// Reverses a credit or debit on a participants account. Not supported by this provider; a not-implemented status is returned.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ReversePointsSearchResult ReversePoints(ImplementationDataObject data)
        {
            ReversePointsSearchResult reverseResponse = null;
            try
            {
                // No partner call is made. The not-implemented status is logged under the request
                // event.
                marsEvent = data.iEvent;
                reverseResponse = new ReversePointsSearchResult();
                reverseResponse.status = PopulateStatus(ErrorFields.NOT_IMPLEMENTED, null, true);
                EventServiceHelper.MakeLogEntry("ReversePointsResponse", marsEvent, AppDomain.CurrentDomain.FriendlyName, reverseResponse, Severity.Information);
            }
            catch
            {
                throw;
            }

            return reverseResponse;
        }
        #endregion

        #region --Private methods--

        PointBalanceSearchResult PointBalance(ParticipantIdentity participantIdentity, ApplicationData appData, IEvent iEvent)
        {
            PointBalanceSearchResult response = null;
            try
            {
                // marsEvent must be set before any provider event is created, because it supplies
                // the parent and client name for that event.
                marsEvent = iEvent;
                response = InitializePointBalanceResponse();

                // Validation runs before the request is built. On a non-success result, the
                // validation status is returned without any outbound call.
                if (ValidatePointBalanceRequest().StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    AccountRequest pointBalanceRequest = BuildPointBalanceRequest(participantIdentity, appData);
                    ProcessPointBalanceResponse(pointBalanceRequest, ref response);
                    return response;
                }
                else
                {
                    response.status = ValidatePointBalanceRequest();
                    return response;
                }
            }
            catch (System.Exception exc)
            {
                // response may still be null if initialization itself threw, so a fresh result is
                // created to carry the failure status.
                if (response == null)
                    response = new PointBalanceSearchResult();

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ExternalServiceCallName", "Velviria");
                parameters.Add("ErrorCode", GetStatusCodeFromErrorMessage(ErrorFields.PROCESS_FAILURE).ToString());
                parameters.Add("ErrorDescription", "ProcessingError");
                response.status = PopulateStatus(ErrorFields.PROCESS_FAILURE, parameters, true);
                EventServiceHelper.MakeLogEntry("ProcessingError", marsEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);

                return response;
            }
        }

        DemographicsSearchResult Demographics(ParticipantIdentity participantIdentity, ApplicationData appData, IEvent iEvent)
        {
            DemographicsSearchResult response = null;
            ServiceStatus validationStatus;
            AccountRequest participantInfoRequest = null;

            try
            {
                // The event passed in becomes the parent of every provider event logged for this
                // request.
                marsEvent = iEvent;
                response = InitializeDemographicsResponse();
                validationStatus = ValidateDemographicsRequest();

                if (validationStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    participantInfoRequest = BuildParticipantInfoRequest(participantIdentity, appData);
                    // The processed result replaces the initialized response, so the status always
                    // comes from the provider step.
                    response = ProcessDemographicsResponse(participantInfoRequest);
                }
                else
                    response.status = validationStatus;
            }
            catch 
            {
                throw;
            }

            return response;
        }

        AccountInfoSearchResult AccountInfo(ParticipantIdentity participantIdentity, ApplicationData appData, IEvent iEvent)
        {
            AccountInfoSearchResult response = null;
            ServiceStatus validationStatus;
            AccountRequest participantInfoRequest = null;

            try
            {
                marsEvent = iEvent;
                response = InitializeAccountInfoResponse();
                validationStatus = ValidateDemographicsRequest();

                if (validationStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    participantInfoRequest = BuildParticipantInfoRequest(participantIdentity, appData);
                    // The participant identity is passed through, but the account identifier in
                    // the result is taken from the partner's reply.
                    response = ProcessAccountInfoResponse(participantInfoRequest, participantIdentity);
                }
                else
                    response.status = validationStatus;
            }
            catch
            {
                throw;
            }

            return response;
        }

        RedeemPointsSearchResult RedeemPoints(RedeemPointsSearchOptions searchOptions, ApplicationData appData, IEvent iEvent)
        {
            RedeemPointsSearchResult response = null;
            try
            {
                marsEvent = iEvent;
                response = InitializeRedeemPointsResponse();
                ServiceStatus validationStatus = ValidateRedeemPointsRequest();

                if (validationStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    RedeemPointsRequest pRedeemPointsRequest = BuildRedeemPointsRequest(searchOptions, appData);
                    // The result object is filled in place through the ref parameter.
                    ProcessRedeemPointsResponse(pRedeemPointsRequest, ref response);
                }
                else
                    response.status = validationStatus;
            }
            catch
            {
                throw;
            }

            return response;
        }

        ReturnPointsSearchResult ReturnPoints(ReturnPointsSearchOptions searchOptions, ApplicationData appData, IEvent iEvent)
        {
            ReturnPointsSearchResult response = null;
            try
            {
                marsEvent = iEvent;

               response = InitializeReturnPointsResponse();

                ServiceStatus validationStatus = ValidateReturnPointsRequest();
                if (validationStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    ReturnPointsRequest pReturnPointsRequest = BuildReturnPointsRequest(searchOptions, appData);
                    ProcessReturnPointsResponse(pReturnPointsRequest, ref response);
                }
                else
                    response.status = validationStatus;
            }
            catch 
            {
                throw;
            }

            return response;
        }

        CancelPointsSearchResult CancelPoints(CancelPointsSearchOptions searchOptions, ApplicationData appData, IEvent iEvent)
        {
            CancelPointsSearchResult response = null;
            try
            {
                marsEvent = iEvent;

                response = InitializeCancelPointsResponse();

                ServiceStatus validationStatus = ValidateCancelPointsRequest();
                if (validationStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    ReturnPointsRequest pCancelPointsRequest = BuildCancelPointsRequest(searchOptions, appData);
                    ProcessCancelPointsResponse(pCancelPointsRequest, ref response);
                }
                else
                    response.status = validationStatus;
            }
            catch 
            {
                throw;
            }

            return response;
        }

        #region --Helper methods--


        /// <summary>
        /// Creates an instance of a proxy object for the external services required for this implementation.
        /// </summary>
        /// <returns></returns>
        ObvifenMerchandiseRedemptionSoapClient GetVelviriaProxy()
        {
            return new ObvifenMerchandiseRedemptionSoapClient();
        }

        /// <summary>
        /// Releases a proxy object made by GetVelviriaProxy after its call: aborted if the call faulted it, else closed.
        /// </summary>
        /// <param name="velviriaProxy"></param>
        void ReleaseVelviriaProxy(ObvifenMerchandiseRedemptionSoapClient velviriaProxy)
        {
            if (velviriaProxy == null)
                return;
            if (velviriaProxy.State == CommunicationState.Faulted)
                velviriaProxy.Abort();
            else
                velviriaProxy.Close();
        }

        /// <summary>
        /// This method initializes the response returned by the PointBalance service call.
        /// </summary>
        /// <returns></returns>
        PointBalanceSearchResult InitializePointBalanceResponse()
        {
            PointBalanceSearchResult pointBalanceResponse = null;

            try
            {
                pointBalanceResponse = new PointBalanceSearchResult();
            }
            catch 
            {
                throw;
            }

            return pointBalanceResponse;
        }

        void ProcessPointBalanceResponse(AccountRequest velviriaPointBalanceRequest, ref PointBalanceSearchResult pointBalanceResponse)
        {
            try
            {
                ServiceStatus serviceCallStatus;
                PointBalanceResponse velviriaPointBalanceResponse = InvokeVelviriaForPointBalance(velviriaPointBalanceRequest, out serviceCallStatus);   //All exceptions are handled in the invoker. We only check for the result of the service call here.
                if (serviceCallStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    // The participant and balance objects are created before the success flag is
                    // checked. A failed reply still carries an empty balance.
                    pointBalanceResponse.participant = new Participant();
                    pointBalanceResponse.participant.pointBalance = new ParticipantPointBalance();
                    if (velviriaPointBalanceResponse != null)
                    {
                        if (velviriaPointBalanceResponse.pointBalanceSuccess)
                        {
                            // Velviria returns the balance as a decimal string. Everything from
                            // the first dot onward is dropped, so "1234.56" becomes "1234". A
                            // balance with no dot is passed through unchanged.
                            if (velviriaPointBalanceResponse.pointBalance.IndexOf('.') > 0)
                            {
                                pointBalanceResponse.participant.pointBalance.pointBalance = velviriaPointBalanceResponse.pointBalance.Substring(0, velviriaPointBalanceResponse.pointBalance.IndexOf('.'));
                            }
                            else
                            {
                                pointBalanceResponse.participant.pointBalance.pointBalance = velviriaPointBalanceResponse.pointBalance;
                            }
                            pointBalanceResponse.status = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
                        }
                        else
                        {
                            //this is a workaround for situations when getting a failure message like
                            //{"Service returned an invalid state for request. 'Invalid ws_request request:wrong account number'"}
                            if (!string.IsNullOrWhiteSpace(velviriaPointBalanceResponse.PointBalanceFailure.failureMessage))
                                _failureMessage = velviriaPointBalanceResponse.PointBalanceFailure.failureMessage;
                            pointBalanceResponse.status = GetMarsStatusFromVelviriaResponse(velviriaPointBalanceResponse.PointBalanceFailure, _failureMessage);
                        }
                    }
                }
                else
                {
                    pointBalanceResponse.status = serviceCallStatus;
                }
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// Coverts the response sent back by the Velviria service to the format which will be returned as an WCF response back to the requesting application. 
        /// </summary>
        /// <param name="failureResponse"></param>
        /// <returns></returns>
        private ServiceStatus GetMarsStatusFromVelviriaResponse(PointBalanceFailureResponse failureResponse, string publicMessage)
        {
            ServiceStatus serviceCallStatus = null;
            try
            {
                // For point balance failures only the account number flag is inspected.
                if (failureResponse.accountNumberError)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.PARTICIPANT_ERROR, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                //In case no error messages are returned by the service but for some reason the success flag is false, then we send back a generic error.
                if (serviceCallStatus == null)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.UNKNOWN_ERROR, null, false);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    serviceCallStatus.DetailedMessage.Add(publicMessage);
                }
            }
            catch 
            {
                throw;
            }

            return serviceCallStatus;
        }

        /// <summary>
        /// Coverts the response sent back by the Velviria service to the format which will be returned as an WCF response back to the requesting application. 
        /// </summary>
        /// <param name="failureResponse"></param>
        /// <param name="publicMessage"></param>
        /// <returns></returns>
        private ServiceStatus GetMarsStatusFromVelviriaResponse(RedeemPointsFailureResponse failureResponse, string publicMessage)
        {
            ServiceStatus serviceCallStatus = null;
            try
            {
                // The checks run in priority order: account, insufficient points, invoice or order
                // reference, then pre-existing transaction. For redemptions these errors come back
                // as strings, and any non-empty string counts as set.
                if (failureResponse.accountNumberError)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.PARTICIPANT_ERROR, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                if (!string.IsNullOrEmpty(failureResponse.insufficientPointsError))
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.PAYMENT_POINTS_ERROR, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                // Either a non-empty invoice number error or a non-empty referenced order error is
                // enough to produce PAYMENT_ERROR.
                if (!(string.IsNullOrEmpty(failureResponse.invoiceNumberError) && string.IsNullOrEmpty(failureResponse.referencedOrderIdError)))
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.PAYMENT_ERROR, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                if (!string.IsNullOrEmpty(failureResponse.preexistingTransactionError))
                {
                    // FAILOVER_SUCCESS is built here without a detailed message, unlike the other
                    // mapped failures.
                    serviceCallStatus = PopulateStatus(ErrorFields.FAILOVER_SUCCESS, null, false);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                //In case no error messages are returned by the service but for some reason the success flag is false, then we send back a generic error.
                if (serviceCallStatus == null)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.UNKNOWN_ERROR, null, false);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    serviceCallStatus.DetailedMessage.Add(publicMessage);
                }
            }
            catch 
            {
                throw;
            }

            return serviceCallStatus;
        }

        /// <summary>
        /// Coverts the response sent back by the Velviria service to the format which will be returned as an WCF response back to the requesting application. 
        /// </summary>
        /// <param name="failureResponse"></param>
        /// <param name="publicMessage"></param>
        /// <returns></returns>
        private ServiceStatus GetMarsStatusFromVelviriaResponse(ReturnPointsFailureResponse failureResponse, string publicMessage)
        {
            ServiceStatus serviceCallStatus = null;
            try
            {
                // The checks run in priority order and the first match wins. An account error is
                // reported before a points, invoice or order error, then a duplicate, and the
                // generic error comes last.
                if (failureResponse.accountNumberError)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.PARTICIPANT_ERROR, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                if (failureResponse.insufficientReturnablePointsError)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.PAYMENT_POINTS_ERROR, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                if (failureResponse.invoiceNumberError || failureResponse.referencedOrderIdError)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.PAYMENT_ERROR, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                // A return or cancel counts as already done when the partner flags a pre-existing
                // transaction or sends back an existing authorization code or transaction number.
                // In that case FAILOVER_SUCCESS is reported instead of an error.
                if (failureResponse.preexistingTransactionError || !string.IsNullOrEmpty(failureResponse.preexistingAuthorizationCode) || !string.IsNullOrEmpty(failureResponse.preexistingTransactionNumber))
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.FAILOVER_SUCCESS, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                //In case no error messages are returned by the service but for some reason the success flag is false, then we send back a generic error.
                if (serviceCallStatus == null)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.UNKNOWN_ERROR, null, false);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    serviceCallStatus.DetailedMessage.Add(publicMessage);
                }
            }
            catch 
            {
                throw;
            }

            return serviceCallStatus;
        }

        /// <summary>
        /// Coverts the response sent back by the Velviria service to the format which will be returned as an WCF response back to the requesting application. 
        /// </summary>
        /// <param name="failureResponse"></param>
        /// <param name="publicMessage"></param>
        /// <returns></returns>
        private ServiceStatus GetMarsStatusFromVelviriaResponse(ParticipantInfoFailureResponse failureResponse, string publicMessage)
        {
            ServiceStatus serviceCallStatus = null;
            try
            {
                // For participant info failures only the account number flag is inspected.
                if (failureResponse.accountNumberError)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.PARTICIPANT_ERROR, null, true);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    return serviceCallStatus;
                }

                //In case no error messages are returned by the service but for some reason the success flag is false, then we send back a generic error.
                if (serviceCallStatus == null)
                {
                    serviceCallStatus = PopulateStatus(ErrorFields.UNKNOWN_ERROR, null, false);
                    serviceCallStatus.DisplayMessage = publicMessage;
                    serviceCallStatus.DetailedMessage.Add(publicMessage);
                }
            }
            catch 
            {
                throw;
            }

            return serviceCallStatus;
        }

        /// <summary>
        /// If the response that is returned by the Velviria service from the service call is for an error, this method decides what WCF response should be returned to
        /// the requesting application based on the error returned.
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <param name="parameters"></param>
        /// <param name="populateDetailedMessage"></param>
        /// <returns></returns>
        ServiceStatus PopulateStatus(string errorMessage, Dictionary<string, string> parameters, bool populateDetailedMessage)
        {
            int statusCode = 0;
            string statusMessage = null;
            ServiceStatus _status = null;

            try
            {
                _status = new ServiceStatus();

                _status.DetailedMessage = new System.Collections.ObjectModel.Collection<string>();

                // ErrorFields strings are read as pipe-separated fields: a numeric code, a detail
                // template and a status message. The code becomes 0 when the first field is not
                // numeric.
                string[] searchParameters = errorMessage.Split('|');

                if (searchParameters.Length > 0)
                {
                    _status.StatusCode = int.TryParse(searchParameters[0], out statusCode) ? statusCode : 0;
                    // When populateDetailedMessage is false, DetailedMessage stays an empty
                    // collection rather than null, so callers can add to it.
                    if (populateDetailedMessage)
                    {
                        statusMessage = searchParameters[1];

                        if (parameters != null)
                        {
                            // Each parameter key found in the detail template is replaced by its
                            // value. All braces are then removed, so a template like "{ErrorCode}"
                            // ends up holding the bare value.
                            foreach (KeyValuePair<string, string> parameter in parameters)
                            {
                                statusMessage = statusMessage.Replace(parameter.Key, parameter.Value);
                                statusMessage = statusMessage.Replace("{", "");
                                statusMessage = statusMessage.Replace("}", "");
                            }
                        }
                        _status.DetailedMessage.Add(statusMessage);
                    }
                    _status.StatusMessage = searchParameters[2];
                }
            }
            catch  
            {
                throw;
            }

            return _status;
        }

        /// <summary>
        /// Returns the error code and error message for the specified log event. 
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        long GetStatusCodeFromErrorMessage(string errorMessage)
        {
            long statusCode = 0;
            try
            {
                // A null or blank message yields status code 0, the same value as a non-numeric
                // code.
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    string[] searchParameters = errorMessage.Split('|');
                    if (searchParameters.Length > 0)
                        long.TryParse(searchParameters[0], out statusCode);
                }
            }
            catch 
            {
                throw;
            }

            return statusCode;
        }

        /// <summary>
        /// This method invokes the getPointBalanceRequest method of the Velviria web service, and returns the response to be used later to build the
        /// WCF response to be sent back to the requesting application.
        /// </summary>
        /// <param name="pointBalanceRequest"></param>
        /// <param name="serviceCallStatus"></param>
        /// <returns></returns>
        PointBalanceResponse InvokeVelviriaForPointBalance(AccountRequest pointBalanceRequest, out ServiceStatus serviceCallStatus)
        {
            ObvifenMerchandiseRedemptionSoapClient proxy = null;
            PointBalanceResponse velviriaPointBalanceResponse = null;

            serviceCallStatus = new ServiceStatus();

            try
            {
                // A provider event is created per outbound call and stored in the shared
                // providerEvent field. UpdateProviderEvent then completes whichever event was
                // created most recently.
                InitializeProviderEvent(marsEvent, "PointBalance");
                proxy = GetVelviriaProxy();
                EventServiceHelper.MakeLogEntry("Sending PointBalanceRequest to Velviria", providerEvent, AppDomain.CurrentDomain.FriendlyName, pointBalanceRequest, Severity.Information);                
                // The start time is reset just before the outbound call. The event then times only
                // the Velviria round trip, not proxy creation or the request log.
                providerEvent.StartDateTime = DateTime.Now; 
                    velviriaPointBalanceResponse = proxy.getPointBalanceRequest(pointBalanceRequest);

                // The event is marked complete before the response is logged, so its end time
                // excludes the logging.
                UpdateProviderEvent(Mode.Complete);

                EventServiceHelper.MakeLogEntry("Received PointBalanceResponse from Velviria", providerEvent, AppDomain.CurrentDomain.FriendlyName, velviriaPointBalanceResponse, Severity.Information);
                serviceCallStatus = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
            }
            catch (TimeoutException exc)
            {
                UpdateProviderEvent(Mode.Failure);
                serviceCallStatus = PopulateStatus(ErrorFields.TIMEOUT, new Dictionary<string, string>(), true);
                EventServiceHelper.MakeLogEntry("ProcessingError", providerEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);
            }
            catch (System.Exception exc)
            {
                UpdateProviderEvent(Mode.Failure);
                serviceCallStatus = PopulateStatus(ErrorFields.SUBSYTEM_EXCEPTION, new Dictionary<string, string>(), true);
                EventServiceHelper.MakeLogEntry("ProcessingError", providerEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);
            }
            finally
            {
                ReleaseVelviriaProxy(proxy);
            }

            // On failure this returns null, because the response is only assigned when the call
            // succeeds.
            return velviriaPointBalanceResponse;
        }

        /// <summary>
        /// This method initializes the response returned by the Demographics service call.
        /// </summary>
        /// <returns></returns>
        DemographicsSearchResult InitializeDemographicsResponse()
        {
            DemographicsSearchResult demographicsResponse = null;

            try
            {
                demographicsResponse = new DemographicsSearchResult();
            }
            catch 
            {
                throw;
            }

            return demographicsResponse;
        }

        /// <summary>
        /// This method initializes the response returned by the AccountInfo service call.
        /// </summary>
        /// <returns></returns>
        AccountInfoSearchResult InitializeAccountInfoResponse()
        {
            AccountInfoSearchResult accountInfoResponse = null;

            try
            {
                accountInfoResponse = new AccountInfoSearchResult();
            }
            catch
            {
                throw;
            }

            return accountInfoResponse;
        }

        /// <summary>
        /// This method builds the WCF response object to be returned by the Demographics call.
        /// </summary>
        /// <param name="pParticipantInfoRequest"></param>
        /// <returns></returns>
        DemographicsSearchResult ProcessDemographicsResponse(AccountRequest pParticipantInfoRequest)
        {
            ServiceStatus serviceCallStatus;
            ParticipantInfoResponse velviriaDemographicsResponse;
            DemographicsSearchResult demographicsResponse = new DemographicsSearchResult();

            try
            {
                velviriaDemographicsResponse = InvokeVelviriaForDemographics(pParticipantInfoRequest, out serviceCallStatus);

                if (serviceCallStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    if (velviriaDemographicsResponse != null)
                    {
                        if (velviriaDemographicsResponse.participantInfoSuccess)
                        {   
                            demographicsResponse.participant = new Participant();
                            demographicsResponse.participant.contactInformation = new IndividualInformation();
                            demographicsResponse.participant.contactInformation.contactInformation = new ParticipantDemographics();

                            demographicsResponse.participant.contactInformation.contactInformation.emailAddress = velviriaDemographicsResponse.Demographics.EmailAddress;

                            demographicsResponse.participant.contactInformation.contactInformation.contactName = new ContactName();
                            demographicsResponse.participant.contactInformation.contactInformation.contactName.firstName = velviriaDemographicsResponse.Demographics.FirstName;
                            demographicsResponse.participant.contactInformation.contactInformation.contactName.lastName = velviriaDemographicsResponse.Demographics.LastName;
                            demographicsResponse.participant.contactInformation.contactInformation.contactName.middleInitial = velviriaDemographicsResponse.Demographics.MiddleInitial;

                            // Demographics always adds home, business and fax numbers in that
                            // order, even when they are blank. Callers can rely on the position of
                            // each entry.
                            demographicsResponse.participant.contactInformation.contactInformation.contactNumbers = new System.Collections.ObjectModel.Collection<ContactNumber>();
                            ContactNumber homePhone = new ContactNumber();
                            homePhone.phoneNumber = velviriaDemographicsResponse.Demographics.HomePhone;
                            demographicsResponse.participant.contactInformation.contactInformation.contactNumbers.Add(homePhone);

                            ContactNumber officePhone = new ContactNumber();
                            officePhone.phoneNumber = velviriaDemographicsResponse.Demographics.BusinessPhone;
                            demographicsResponse.participant.contactInformation.contactInformation.contactNumbers.Add(officePhone);

                            ContactNumber fax = new ContactNumber();
                            fax.phoneNumber = velviriaDemographicsResponse.Demographics.FaxPhone;
                            demographicsResponse.participant.contactInformation.contactInformation.contactNumbers.Add(fax);

                            demographicsResponse.participant.contactInformation.contactInformation.addresses = new System.Collections.ObjectModel.Collection<Address>();
                            Address primaryAddress = new Address();

                            // Every field of the single address returned by Demographics comes
                            // from the Address1 slot.
                            primaryAddress.addressLine1 = velviriaDemographicsResponse.Address1.Address1;
                            primaryAddress.addressLine2 = velviriaDemographicsResponse.Address1.Address2;
                            primaryAddress.addressNickName = velviriaDemographicsResponse.Address1.AddressType;
                            primaryAddress.addressType = velviriaDemographicsResponse.Address1.AddressType.CompareTo("PRIMARY") == 0 ? "STATEMENT" : primaryAddress.addressNickName;
                            primaryAddress.city = velviriaDemographicsResponse.Address1.City;
                            primaryAddress.stateProvince = velviriaDemographicsResponse.Address1.StateProvince;
                            primaryAddress.postalCode = velviriaDemographicsResponse.Address1.PostalCode;
                            primaryAddress.countryCode = velviriaDemographicsResponse.Address1.CountryCode;

                            demographicsResponse.participant.contactInformation.contactInformation.addresses.Add(primaryAddress);

                            //Currently the WCF service requires a list of "Account parameters" which they will use as per their business logic. Velviria is sending in an additional field
                            //called "BusinessUnit" which needs to be sent back in the List<accountparameter> collection. We send it back as key value pairs in which 
                            //Product segment is the the key and Business Unit is the value.
                            if (!string.IsNullOrWhiteSpace(velviriaDemographicsResponse.businessunit))
                            {
                                demographicsResponse.participant.participantIdentity = new ParticipantIdentity();
                                demographicsResponse.participant.participantIdentity.accountParms = new System.Collections.ObjectModel.Collection<AccountParm>();
                                // The partner's business unit is returned as an account parameter
                                // whose key is ProductSegment.
                                AccountParm accountparm = new AccountParm();
                                accountparm.parmName = "ProductSegment";
                                accountparm.parmValue = velviriaDemographicsResponse.businessunit;
                                demographicsResponse.participant.participantIdentity.accountParms.Add(accountparm);
                            }
                            demographicsResponse.status = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
                        }
                        else
                        {
                            //this is a workaround for situations when getting a failure message like
                            //{"Service returned an invalid state for request. 'Invalid ws_request request:wrong account number'"}
                            if (!string.IsNullOrWhiteSpace(velviriaDemographicsResponse.ParticipantResponse.failureMessage))
                                _failureMessage = velviriaDemographicsResponse.ParticipantResponse.failureMessage;
                            demographicsResponse.status = GetMarsStatusFromVelviriaResponse(velviriaDemographicsResponse.ParticipantResponse, _failureMessage);
                        }
                    }
                }
                else
                {
                    demographicsResponse.status = serviceCallStatus;
                }

                return demographicsResponse;
            }
            catch 
            {
                throw;
            }
        }
        
        /// <summary>
        /// This method builds the WCF response object to be returned by the AccountInforamtion call.
        /// </summary>
        /// <param name="pParticipantInfoRequest"></param>
        /// <param name="participantIdentity"></param>
        /// <returns></returns>
        AccountInfoSearchResult ProcessAccountInfoResponse(AccountRequest pParticipantInfoRequest, ParticipantIdentity participantIdentity)
        {
            ServiceStatus serviceCallStatus;
            ParticipantInfoResponse velviriaDemographicsResponse;
            AccountInfoSearchResult accountInfoResponse = new AccountInfoSearchResult();

            try
            {
                velviriaDemographicsResponse = InvokeVelviriaForDemographics(pParticipantInfoRequest, out serviceCallStatus);

                if (serviceCallStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    if (velviriaDemographicsResponse != null)
                    {
                        if (velviriaDemographicsResponse.participantInfoSuccess)
                        {
                            // Account number and demographics are taken from the velviriaDemographicsResponse and populated in WCF Response.
                            accountInfoResponse.participant = new Participant();
                            accountInfoResponse.participant.participantIdentity = new ParticipantIdentity();
                            accountInfoResponse.participant.pointBalance = new ParticipantPointBalance();
                            accountInfoResponse.participant.participantConfigurations = new ParticipantConfigurations();
                            // The account number is taken from Velviria's reply, not from the
                            // request, so the caller sees the identifier as the partner knows it.
                            accountInfoResponse.participant.participantIdentity.accountIdentifier = velviriaDemographicsResponse.AccountNumber;

                            // Now invoke a different web service that returnns Point Balance and compile all the information to be created in the WCF response. 
                            // AccountInfo makes a second Velviria call for the balance, reusing
                            // the same account request as the participant info call.
                            // serviceCallStatus is overwritten here, so the checks below reflect
                            // only the balance call.
                            PointBalanceResponse velviriaPointBalanceResponse = InvokeVelviriaForPointBalance(pParticipantInfoRequest, out serviceCallStatus);
                            if (serviceCallStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                            {
                                if (velviriaPointBalanceResponse != null)
                                {
                                    if (velviriaPointBalanceResponse.pointBalanceSuccess)
                                    {
                                        // The balance is truncated at the first dot in the same
                                        // way as in ProcessPointBalanceResponse, for example
                                        // "250.00" becomes "250".
                                        if (velviriaPointBalanceResponse.pointBalance.IndexOf('.') > 0)
                                        {
                                            accountInfoResponse.participant.pointBalance.pointBalance = velviriaPointBalanceResponse.pointBalance.Substring(0, velviriaPointBalanceResponse.pointBalance.IndexOf('.'));
                                        }
                                        else
                                        {
                                            accountInfoResponse.participant.pointBalance.pointBalance = velviriaPointBalanceResponse.pointBalance;
                                        }

                                        accountInfoResponse.participant.contactInformation = new IndividualInformation();
                                        accountInfoResponse.participant.contactInformation.contactInformation = new ParticipantDemographics();
                                        accountInfoResponse.participant.contactInformation.contactInformation.emailAddress = velviriaDemographicsResponse.Demographics?.EmailAddress;

                                        // Unlike Demographics, AccountInfo adds a phone entry only
                                        // when that number is non-blank. The collection is created
                                        // lazily and stays null if all three phone numbers are
                                        // blank.
                                        if (!string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Demographics?.HomePhone))
                                        {
                                            if (accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers == null)
                                                accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers = new System.Collections.ObjectModel.Collection<ContactNumber>();
                                            ContactNumber homePhone = new ContactNumber();
                                            homePhone.phoneNumber = velviriaDemographicsResponse.Demographics.HomePhone;
                                            accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers.Add(homePhone);
                                        }
                                        if (!string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Demographics?.BusinessPhone))
                                        {
                                            if (accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers == null)
                                                accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers = new System.Collections.ObjectModel.Collection<ContactNumber>();
                                            ContactNumber officePhone = new ContactNumber();
                                            officePhone.phoneNumber = velviriaDemographicsResponse.Demographics.BusinessPhone;
                                            accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers.Add(officePhone);
                                        }

                                        if (!string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Demographics?.FaxPhone))
                                        {
                                            if (accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers == null)
                                                accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers = new System.Collections.ObjectModel.Collection<ContactNumber>();
                                            ContactNumber fax = new ContactNumber();
                                            fax.phoneNumber = velviriaDemographicsResponse.Demographics.FaxPhone;
                                            accountInfoResponse.participant.contactInformation.contactInformation.contactNumbers.Add(fax);
                                        }

                                        if (velviriaDemographicsResponse.Demographics != null)
                                        {
                                            // Contact name
                                            accountInfoResponse.participant.contactInformation.contactInformation.contactName = new ContactName();
                                            accountInfoResponse.participant.contactInformation.contactInformation.contactName.firstName = velviriaDemographicsResponse.Demographics.FirstName;
                                            accountInfoResponse.participant.contactInformation.contactInformation.contactName.lastName = velviriaDemographicsResponse.Demographics.LastName;
                                            accountInfoResponse.participant.contactInformation.contactInformation.contactName.middleInitial = velviriaDemographicsResponse.Demographics.MiddleInitial;
                                            // accountName is set inside the Demographics null
                                            // check, together with the contact name.
                                            accountInfoResponse.participant.participantConfigurations.accountName = velviriaDemographicsResponse.AccountName;

                                            //addresses
                                            // Create the collection
                                            accountInfoResponse.participant.contactInformation.contactInformation.addresses = new System.Collections.ObjectModel.Collection<Address>();
                                            // An address slot is copied only if at least one of
                                            // line 1, city, state, postal code or country is
                                            // non-blank. Empty slots from the partner never show
                                            // up as empty addresses.
                                            if (!(string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address1.Address1) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address1.City) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address1.StateProvince) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address1.PostalCode) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address1.CountryCode)))
                                            {
                                                Address tempAddress = new Address();
                                                tempAddress.addressLine1 = velviriaDemographicsResponse.Address1.Address1;
                                                tempAddress.city = velviriaDemographicsResponse.Address1.City;
                                                tempAddress.stateProvince = velviriaDemographicsResponse.Address1.StateProvince;
                                                // The address type comparison ignores case. PRIMARY
                                                // becomes STATEMENT and every other value becomes
                                                // NICKNAME.
                                                if (velviriaDemographicsResponse.Address1.AddressType.ToUpper() == "PRIMARY")
                                                    tempAddress.addressType = "STATEMENT";
                                                else
                                                    tempAddress.addressType = "NICKNAME";
                                                tempAddress.postalCode = velviriaDemographicsResponse.Address1.PostalCode;
                                                tempAddress.countryCode = velviriaDemographicsResponse.Address1.CountryCode;
                                                accountInfoResponse.participant.contactInformation.contactInformation.addresses.Add(tempAddress);
                                            }

                                            // Address2 follows the same rule as Address1. Each
                                            // slot is added in order, so the position in the
                                            // collection follows the partner's slot number only
                                            // among non-empty slots.
                                            if (!(string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address2.Address1) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address2.City) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address2.StateProvince) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address2.PostalCode) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address2.CountryCode)))
                                            {
                                                Address tempAddress = new Address();
                                                tempAddress.addressLine1 = velviriaDemographicsResponse.Address2.Address1;
                                                tempAddress.city = velviriaDemographicsResponse.Address2.City;
                                                tempAddress.stateProvince = velviriaDemographicsResponse.Address2.StateProvince;
                                                if (velviriaDemographicsResponse.Address2.AddressType.ToUpper() == "PRIMARY")
                                                    tempAddress.addressType = "STATEMENT";
                                                else
                                                    tempAddress.addressType = "NICKNAME";
                                                tempAddress.postalCode = velviriaDemographicsResponse.Address2.PostalCode;
                                                tempAddress.countryCode = velviriaDemographicsResponse.Address2.CountryCode;
                                                accountInfoResponse.participant.contactInformation.contactInformation.addresses.Add(tempAddress);
                                            }

                                            // Address3 is filtered and typed in the same way as
                                            // Address1.
                                            if (!(string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address3.Address1) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address3.City) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address3.StateProvince) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address3.PostalCode) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address3.CountryCode)))
                                            {
                                                Address tempAddress = new Address();
                                                tempAddress.addressLine1 = velviriaDemographicsResponse.Address3.Address1;
                                                tempAddress.city = velviriaDemographicsResponse.Address3.City;
                                                tempAddress.stateProvince = velviriaDemographicsResponse.Address3.StateProvince;
                                                if (velviriaDemographicsResponse.Address3.AddressType.ToUpper() == "PRIMARY")
                                                    tempAddress.addressType = "STATEMENT";
                                                else
                                                    tempAddress.addressType = "NICKNAME";
                                                tempAddress.postalCode = velviriaDemographicsResponse.Address3.PostalCode;
                                                tempAddress.countryCode = velviriaDemographicsResponse.Address3.CountryCode;
                                                accountInfoResponse.participant.contactInformation.contactInformation.addresses.Add(tempAddress);
                                            }

                                            // Address4 is filtered and typed in the same way as
                                            // Address1.
                                            if (!(string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address4.Address1) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address4.City) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address4.StateProvince) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address4.PostalCode) && string.IsNullOrWhiteSpace(velviriaDemographicsResponse.Address4.CountryCode)))
                                            {
                                                Address tempAddress = new Address();
                                                tempAddress.addressLine1 = velviriaDemographicsResponse.Address4.Address1;
                                                tempAddress.city = velviriaDemographicsResponse.Address4.City;
                                                tempAddress.stateProvince = velviriaDemographicsResponse.Address4.StateProvince;
                                                if (velviriaDemographicsResponse.Address4.AddressType.ToUpper() == "PRIMARY")
                                                    tempAddress.addressType = "STATEMENT";
                                                else
                                                    tempAddress.addressType = "NICKNAME";
                                                tempAddress.postalCode = velviriaDemographicsResponse.Address4.PostalCode;
                                                tempAddress.countryCode = velviriaDemographicsResponse.Address4.CountryCode;
                                                accountInfoResponse.participant.contactInformation.contactInformation.addresses.Add(tempAddress);
                                            }
                                        }

                                        if (!string.IsNullOrWhiteSpace(velviriaDemographicsResponse.businessunit))
                                        {
                                            accountInfoResponse.participant.participantIdentity.accountParms = new System.Collections.ObjectModel.Collection<AccountParm>();
                                            AccountParm accountparm = new AccountParm();
                                            accountparm.parmName = "ProductSegment";
                                            accountparm.parmValue = velviriaDemographicsResponse.businessunit;
                                            accountInfoResponse.participant.participantIdentity.accountParms.Add(accountparm);
                                        }

                                        accountInfoResponse.status = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
                                    }
                                    else
                                    {
                                        //this is a workaround for situations when getting a failure message like
                                        //{"Service returned an invalid state for request. 'Invalid ws_request request:wrong account number'"}
                                        if (!string.IsNullOrWhiteSpace(velviriaPointBalanceResponse.PointBalanceFailure.failureMessage))
                                            _failureMessage = velviriaPointBalanceResponse.PointBalanceFailure.failureMessage;
                                        // A balance failure returns at once with the balance
                                        // failure status. Any demographics already copied into the
                                        // response are sent back along with it.
                                        accountInfoResponse.status = GetMarsStatusFromVelviriaResponse(velviriaPointBalanceResponse.PointBalanceFailure, _failureMessage);
                                        return accountInfoResponse;
                                    }
                                }
                            }
                            else
                            {
                                // The balance call itself failed, by timeout or exception, so its
                                // status replaces any success from the participant info call.
                                accountInfoResponse.status = serviceCallStatus;
                            }
                        }
                        else
                        {
                            //this is a workaround for situations when getting a failure message like
                            //{"Service returned an invalid state for request. 'Invalid ws_request request:wrong account number'"}
                            if (!string.IsNullOrWhiteSpace(velviriaDemographicsResponse.ParticipantResponse.failureMessage))
                                _failureMessage = velviriaDemographicsResponse.ParticipantResponse.failureMessage;
                            accountInfoResponse.status = GetMarsStatusFromVelviriaResponse(velviriaDemographicsResponse.ParticipantResponse, _failureMessage);
                        }
                    }
                }
                else
                {
                    accountInfoResponse.status = serviceCallStatus;
                }

                return accountInfoResponse;
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// This method builds the ParticipantInforequest request object to be passed to the method which invokes the Demographics service call for Velviria service.
        /// </summary>
        /// <param name="participantIdentity"></param>
        /// <param name="appData"></param>
        /// <returns></returns>
        AccountRequest BuildParticipantInfoRequest(ParticipantIdentity participantIdentity, ApplicationData appData)
        {
            AccountRequest pParticipantInfoRequest = null;

            try
            {
                pParticipantInfoRequest = new AccountRequest();
                if (participantIdentity != null)
                    pParticipantInfoRequest.accountNumber = participantIdentity.accountIdentifier;

                if (appData != null)
                {
                    // ProgramId is sent as PartnerIdentifier, matching how the point balance
                    // request is built.
                    pParticipantInfoRequest.PartnerIdentifier = appData.GetAttributeValueByCd("ProgramId");
                    pParticipantInfoRequest.clientIdentifier = appData.GetAttributeValueByCd("ClientIdentifier");
                }
            }
            catch 
            {
                throw;
            }

            return pParticipantInfoRequest;
        }

        /// <summary>
        /// This method validates the demographics requests that is sent to the provider.
        /// </summary>
        /// <returns></returns>
        ServiceStatus ValidateDemographicsRequest()
        {
            ServiceStatus status = null;

            try
            {
                // Demographics validation always returns SUCCESS. AccountInfo uses it as well.
                status = PopulateStatus(ErrorFields.SUCCESS, null, true);
            }
            catch 
            {
                throw;
            }

            return status;
        }

        /// <summary>
        /// The ParticipantInfo method is invoked by this method then response is built to be returned as an WCF response.
        /// </summary>
        /// <param name="getDemographicsRequest"></param>
        /// <param name="serviceCallStatus"></param>
        /// <returns></returns>
        ParticipantInfoResponse InvokeVelviriaForDemographics(AccountRequest getDemographicsRequest, out ServiceStatus serviceCallStatus)
        {
            ObvifenMerchandiseRedemptionSoapClient proxy = null;
            ParticipantInfoResponse velviriaDemographicsResponse = null;

            serviceCallStatus = new ServiceStatus();

            try
            {
                InitializeProviderEvent(marsEvent, "Demographics");
                proxy = GetVelviriaProxy();
                EventServiceHelper.MakeLogEntry("Sending UserInformationRequest to Velviria", providerEvent, AppDomain.CurrentDomain.FriendlyName, getDemographicsRequest, Severity.Information);     
                providerEvent.StartDateTime = DateTime.Now; 
                    // Demographics and AccountInfo both reach the partner through this one
                    // participant info call.
                    velviriaDemographicsResponse = proxy.getParticipantInfoRequest(getDemographicsRequest);

                UpdateProviderEvent(Mode.Complete);

                EventServiceHelper.MakeLogEntry("Received UserInformationResponse from Velviria", providerEvent, AppDomain.CurrentDomain.FriendlyName, velviriaDemographicsResponse, Severity.Information);
                serviceCallStatus = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
            }
            catch (TimeoutException exc)
            {
                UpdateProviderEvent(Mode.Failure);
                serviceCallStatus = PopulateStatus(ErrorFields.TIMEOUT, new Dictionary<string, string>(), true);
                EventServiceHelper.MakeLogEntry("ProcessingError", providerEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);
            }
            catch (System.Exception exc)
            {
                UpdateProviderEvent(Mode.Failure);
                serviceCallStatus = PopulateStatus(ErrorFields.SUBSYTEM_EXCEPTION, new Dictionary<string, string>(), true);
                EventServiceHelper.MakeLogEntry("ProcessingError", providerEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);
            }
            finally
            {
                ReleaseVelviriaProxy(proxy);
            }

            return velviriaDemographicsResponse;
        }

        /// <summary>
        /// This method invokes the DoRedeemPointsRequest method of the Velviria service to interact with the Velviria provider to redeem the points and then uses the
        /// response to build the WCF response to be returned back to the requesting applicaiton.
        /// </summary>
        /// <param name="pRedeemPointsRequest"></param>
        /// <param name="redeemPointResponse"></param>
        void ProcessRedeemPointsResponse(RedeemPointsRequest pRedeemPointsRequest, ref RedeemPointsSearchResult redeemPointResponse)
        {
            try
            {
                ServiceStatus serviceCallStatus;
                // The invoker catches every exception and reports it through serviceCallStatus.
                // The response object is therefore only read after the status code matches
                // SUCCESS.
                RedeemPointsResponse velviriaRedeemPointsResponse = InvokeVelviriaForRedeemPoint(pRedeemPointsRequest, out serviceCallStatus);   //All exceptions are handled in the invoker. We only check for the result of the service call here.
                // Status codes are compared by the numeric first field of the ErrorFields strings.
                // A code that fails to parse becomes 0 on both sides of the comparison.
                if (serviceCallStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    // redemptionDetails is created on every reply that reached the partner,
                    // whether it succeeded or failed.
                    redeemPointResponse.redemptionDetails = new RedemptionDetails();
                    if (velviriaRedeemPointsResponse != null)
                    {
                        if (velviriaRedeemPointsResponse.redeemPointsSuccess)
                        {
                            redeemPointResponse.transactionInformation = new TransactionInformation();
                            // On success, the partner's transactionNumber becomes the reference
                            // code the caller uses for later returns or cancels of this
                            // redemption.
                            redeemPointResponse.transactionInformation.transactionReferenceCode = velviriaRedeemPointsResponse.transactionNumber;
                            redeemPointResponse.status = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
                        }
                        else
                        {
                            //this is a workaround for situations when getting a failure message like
                            //{"Service returned an invalid state for request. 'Invalid ws_request request:wrong account number'"}
                            if (!string.IsNullOrWhiteSpace(velviriaRedeemPointsResponse.RedeemPointsFailure.failureMessage))
                                _failureMessage = velviriaRedeemPointsResponse.RedeemPointsFailure.failureMessage;
                            // The Velviria failure flags are mapped to a platform status. Only a
                            // FAILOVER_SUCCESS result, which is what a pre-existing transaction
                            // maps to, goes on to carry a transaction reference back to the
                            // caller.
                            redeemPointResponse.status = GetMarsStatusFromVelviriaResponse(velviriaRedeemPointsResponse.RedeemPointsFailure, _failureMessage);
                            if (redeemPointResponse.status.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.FAILOVER_SUCCESS))
                            {
                                // On a pre-existing transaction, the reference code comes from the
                                // authorization code the partner already holds, not from
                                // transactionNumber. If that code is blank, no
                                // transactionInformation is attached and the caller sees only the
                                // FAILOVER_SUCCESS status.
                                if (!string.IsNullOrWhiteSpace(velviriaRedeemPointsResponse.RedeemPointsFailure.preexistingAuthorizationCode))
                                {
                                    redeemPointResponse.transactionInformation = new TransactionInformation();
                                    redeemPointResponse.transactionInformation.transactionReferenceCode = velviriaRedeemPointsResponse.RedeemPointsFailure.preexistingAuthorizationCode;
                                }
                            }
                        }
                    }
                }
                else
                {
                    redeemPointResponse.status = serviceCallStatus;
                }
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// This method invokes the Velviria service's DoRedeemPointsRequest and obtains the resposne back from it.
        /// </summary>
        /// <param name="redeemPointRequest"></param>
        /// <param name="serviceCallStatus"></param>
        /// <returns></returns>
        RedeemPointsResponse InvokeVelviriaForRedeemPoint(RedeemPointsRequest redeemPointRequest, out ServiceStatus serviceCallStatus)
        {
            ObvifenMerchandiseRedemptionSoapClient proxy = null;
            // The redeem response starts as an empty object, so after a failed call a non-null
            // response is returned. Callers must check serviceCallStatus before trusting it.
            RedeemPointsResponse velviriaRedeemPointsResponse = new RedeemPointsResponse();

            serviceCallStatus = new ServiceStatus();

            try
            {
                InitializeProviderEvent(marsEvent, "RedeemPoints");
                proxy = GetVelviriaProxy();
                EventServiceHelper.MakeLogEntry("Sending RedeemPointsRequest to Velviria", providerEvent, AppDomain.CurrentDomain.FriendlyName, redeemPointRequest, Severity.Information);     
                providerEvent.StartDateTime = DateTime.Now; 
                    velviriaRedeemPointsResponse = proxy.doRedeemPointsRequest(redeemPointRequest);

                UpdateProviderEvent(Mode.Complete);

                EventServiceHelper.MakeLogEntry("Received RedeemPointsResponse from Velviria", providerEvent, AppDomain.CurrentDomain.FriendlyName, velviriaRedeemPointsResponse, Severity.Information);
                serviceCallStatus = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
            }
            catch (TimeoutException exc)
            {
                UpdateProviderEvent(Mode.Failure);
                serviceCallStatus = PopulateStatus(ErrorFields.TIMEOUT, new Dictionary<string, string>(), true);
                EventServiceHelper.MakeLogEntry("ProcessingError", providerEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);
            }
            catch (System.Exception exc)
            {
                UpdateProviderEvent(Mode.Failure);
                serviceCallStatus = PopulateStatus(ErrorFields.SUBSYTEM_EXCEPTION, new Dictionary<string, string>(), true);
                EventServiceHelper.MakeLogEntry("ProcessingError", providerEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);
            }
            finally
            {
                ReleaseVelviriaProxy(proxy);
            }

            return velviriaRedeemPointsResponse;
        }

        /// <summary>
        /// This method builds the Redeem Points request to be sent by the DoRedeemPoint service call towards the Velviria provider.
        /// </summary>
        /// <param name="searchOptions"></param>
        /// <param name="appData"></param>
        /// <returns></returns>
        RedeemPointsRequest BuildRedeemPointsRequest(RedeemPointsSearchOptions searchOptions, ApplicationData appData)
        {
            RedeemPointsRequest pRedeemPointsRequest = null;
            try
            {
                pRedeemPointsRequest = new RedeemPointsRequest();
                pRedeemPointsRequest.accountRequest = new AccountRequest();
                // With no participantIdentity, accountNumber stays unset and Velviria is left to
                // reject the account.
                if (searchOptions.participantIdentity != null)
                    pRedeemPointsRequest.accountRequest.accountNumber = searchOptions.participantIdentity.accountIdentifier;

                // Both orderInformation and redemptionInformation are optional. When one is null,
                // its partner fields stay unset and the request is still sent.
                if (searchOptions.redemptionDetails.orderInformation != null)
                {
                    pRedeemPointsRequest.referencedOrderId = searchOptions.redemptionDetails.orderInformation.currentOrderId;
                }

                if (searchOptions.redemptionDetails.redemptionInformation != null)
                {
                    // The total sent to Velviria is the whole point amount plus the supplemental
                    // cash amount. For example, 100 points and 25.5 cash give a
                    // pointRedemptionAmount of "125.5". Either part that does not parse counts as
                    // 0 in the total.
                    int pointAmount; float pointSuplAmount, totalAmount;
                    int.TryParse(searchOptions.redemptionDetails.redemptionInformation.pointAmount.ToString(), out pointAmount);
                    float.TryParse(searchOptions.redemptionDetails.redemptionInformation.supplementalCashAmount.ToString(), out pointSuplAmount);
                    totalAmount = pointAmount + pointSuplAmount;

                    // The two component amounts are sent as their own strings, separately from the
                    // computed total. The partner therefore receives both the split and the sum.
                    pRedeemPointsRequest.rewarddollarRedemptionAmount = searchOptions.redemptionDetails.redemptionInformation.pointAmount.ToString();
                    pRedeemPointsRequest.additionaldollarRedemptionAmount = searchOptions.redemptionDetails.redemptionInformation.supplementalCashAmount.ToString();
                    pRedeemPointsRequest.pointRedemptionAmount = totalAmount.ToString();
                    pRedeemPointsRequest.redemptionDescription = searchOptions.redemptionDetails.redemptionInformation.pointDescription.ToString();
                    pRedeemPointsRequest.invoiceNumber = searchOptions.redemptionDetails.redemptionInformation.invoiceId;
                }
            }
            catch 
            {
                throw;
            }

            return pRedeemPointsRequest;
        }

        /// <summary>
        /// Utility method to ensure all required parameters are populated before a webservice invokation is done.
        /// </summary>
        /// <returns></returns>
        ServiceStatus ValidateRedeemPointsRequest()
        {
            ServiceStatus status = null;

            try
            {
                // Redeem validation always returns SUCCESS.
                status = PopulateStatus(ErrorFields.SUCCESS, null, true);
            }
            catch 
            {
                throw;
            }

            return status;
        }

        /// <summary>
        /// This method initializes the response structure that is returned by the RedeemPoints service call.
        /// </summary>
        /// <returns></returns>
        RedeemPointsSearchResult InitializeRedeemPointsResponse()
        {
            RedeemPointsSearchResult reedeemPointResponse = null;

            try
            {
                reedeemPointResponse = new RedeemPointsSearchResult();
            }
            catch 
            {
                throw;
            }

            return reedeemPointResponse;
        }

        /// <summary>
        /// This method invokes the DoReturnPointsRequest method of the Velviria service to interact with the Velviria provider to return the points and then uses the
        /// response to build the WCF response to be returned back to the requesting applicaiton.
        /// </summary>
        /// <param name="pReturnPointsRequest"></param>
        /// <param name="returnPointResponse"></param>
        void ProcessReturnPointsResponse(ReturnPointsRequest pReturnPointsRequest, ref ReturnPointsSearchResult returnPointResponse)
        {
            try
            {
                ServiceStatus serviceCallStatus;
                ReturnPointsResponse velviriaReturnPointsResponse = InvokeVelviriaForReturnPoint(pReturnPointsRequest, out serviceCallStatus);   //All exceptions are handled in the invoker. We only check for the result of the service call here.
                if (serviceCallStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    // returnDetails is created on every reply that reached the partner, whether it
                    // succeeded or failed.
                    returnPointResponse.returnDetails = new ReturnDetails();
                    if (velviriaReturnPointsResponse != null)
                    {
                        if (velviriaReturnPointsResponse.returnPointsSuccess)
                        {
                            returnPointResponse.transactionInformation = new TransactionInformation();
                            returnPointResponse.transactionInformation.transactionReferenceCode = velviriaReturnPointsResponse.transactionNumber;
                            returnPointResponse.status = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
                        }
                        else
                        {
                            //this is a workaround for situations when getting a failure message like
                            //{"Service returned an invalid state for request. 'Invalid ws_request request:wrong account number'"}
                            if (!string.IsNullOrWhiteSpace(velviriaReturnPointsResponse.ReturnPointsFailureResponse.failureMessage))
                                _failureMessage = velviriaReturnPointsResponse.ReturnPointsFailureResponse.failureMessage;
                            returnPointResponse.status = GetMarsStatusFromVelviriaResponse(velviriaReturnPointsResponse.ReturnPointsFailureResponse, _failureMessage);
                        }
                    }
                }
                else
                {
                    returnPointResponse.status = serviceCallStatus;
                }
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// This method invokes the Velviria service's DoReturnPointsRequest and obtains the resposne back from it.
        /// </summary>
        /// <param name="returnPointRequest"></param>
        /// <param name="serviceCallStatus"></param>
        /// <returns></returns>
        ReturnPointsResponse InvokeVelviriaForReturnPoint(ReturnPointsRequest returnPointRequest, out ServiceStatus serviceCallStatus)
        {
            ObvifenMerchandiseRedemptionSoapClient proxy = null;
            // As with redeem, a failed return call still hands back an empty non-null response
            // object.
            ReturnPointsResponse velviriaReturnPointsResponse = new ReturnPointsResponse();
            serviceCallStatus = new ServiceStatus();

            try
            {
                InitializeProviderEvent(marsEvent, "ReturnPoints");
                proxy = GetVelviriaProxy();
                EventServiceHelper.MakeLogEntry("Sending ReturnPointsRequest to Velviria", providerEvent, AppDomain.CurrentDomain.FriendlyName, returnPointRequest, Severity.Information);     
                providerEvent.StartDateTime = DateTime.Now; 
                    velviriaReturnPointsResponse = proxy.doReturnPointsRequest(returnPointRequest);

                UpdateProviderEvent(Mode.Complete);   

                EventServiceHelper.MakeLogEntry("Received ReturnPointsResponse from Velviria", providerEvent, AppDomain.CurrentDomain.FriendlyName, velviriaReturnPointsResponse, Severity.Information);
                serviceCallStatus = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
            }
            catch (TimeoutException exc)
            {
                UpdateProviderEvent(Mode.Failure);
                serviceCallStatus = PopulateStatus(ErrorFields.TIMEOUT, new Dictionary<string, string>(), true);
                EventServiceHelper.MakeLogEntry("ProcessingError", providerEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);
            }
            catch (System.Exception exc)
            {
                UpdateProviderEvent(Mode.Failure);
                serviceCallStatus = PopulateStatus(ErrorFields.SUBSYTEM_EXCEPTION, new Dictionary<string, string>(), true);
                EventServiceHelper.MakeLogEntry("ProcessingError", providerEvent, exc, AppDomain.CurrentDomain.FriendlyName, Severity.Critical);
            }
            finally
            {
                ReleaseVelviriaProxy(proxy);
            }

            return velviriaReturnPointsResponse;
        }

        /// <summary>
        /// This method builds the Return Points request to be sent by the DoReturnPoint service call towards the Velviria provider.
        /// </summary>
        /// <param name="searchOptions"></param>
        /// <param name="applicationData"></param>
        /// <returns></returns>
        ReturnPointsRequest BuildReturnPointsRequest(ReturnPointsSearchOptions searchOptions, ApplicationData applicationData)
        {
            ReturnPointsRequest pReturnPointsRequest = null;

            try
            {
                pReturnPointsRequest = new ReturnPointsRequest();
                pReturnPointsRequest.accountRequest = new AccountRequest();

                if (searchOptions.participantIdentity != null)
                    pReturnPointsRequest.accountRequest.accountNumber = searchOptions.participantIdentity.accountIdentifier;

                // returnDetails and its two parts are each optional. Missing parts leave the
                // matching request fields unset.
                if (searchOptions.returnDetails != null)
                {
                    if (searchOptions.returnDetails.returnOrderInformation != null)
                    {
                        pReturnPointsRequest.referencedOrderId = searchOptions.returnDetails.returnOrderInformation.originalOrderId;
                    }

                    if (searchOptions.returnDetails.returnInformation != null)
                    {
                        // Only the point amount is returned. Any supplemental cash portion of the
                        // original redemption is not part of the return request.
                        pReturnPointsRequest.pointReturnAmount = searchOptions.returnDetails.returnInformation.pointAmount.ToString();
                        pReturnPointsRequest.invoiceNumber = searchOptions.returnDetails.returnInformation.invoiceId;
                        pReturnPointsRequest.returnDescription = searchOptions.returnDetails.returnInformation.pointDescription;
                    }
                }
            }
            catch 
            {
                throw;
            }

            return pReturnPointsRequest;
        }

        /// <summary>
        /// Utility method to ensure all required parameters are populated before a webservice invokation is done.
        /// </summary>
        /// <returns></returns>
        ServiceStatus ValidateReturnPointsRequest()
        {
            ServiceStatus status = null;

            try
            {
                // Return validation always returns SUCCESS.
                status = PopulateStatus(ErrorFields.SUCCESS, null, true);
            }
            catch 
            {
                throw;
            }

            return status;
        }

        /// <summary>
        /// This method initializes the response structure that is returned by the ReturnPoints service call.
        /// </summary>
        /// <returns></returns>
        ReturnPointsSearchResult InitializeReturnPointsResponse()
        {
            ReturnPointsSearchResult returnPointResponse = null;

            try
            {
                returnPointResponse = new ReturnPointsSearchResult();
            }
            catch 
            {
                throw;
            }

            return returnPointResponse;
        }

        /// <summary>
        /// This method invokes the DoReturnPointsRequest method of the Velviria service to interact with the Velviria provider to cancel the points and then uses the
        /// response to build the WCF response to be returned back to the requesting applicaiton.
        /// </summary>
        /// <param name="pCancelPointsRequest"></param>
        /// <param name="cancelPointResponse"></param>
        void ProcessCancelPointsResponse(ReturnPointsRequest pCancelPointsRequest, ref CancelPointsSearchResult cancelPointResponse)
        {
            try
            {
                ServiceStatus serviceCallStatus;

                //Return points request and response are used by the Velviria service for "Cancel Points" service call as well. Hence the same object is passed.
                ReturnPointsResponse velviriaReturnPointsResponse = InvokeVelviriaForReturnPoint(pCancelPointsRequest, out serviceCallStatus);   //All exceptions are handled in the invoker. We only check for the result of the service call here.
                if (serviceCallStatus.StatusCode == GetStatusCodeFromErrorMessage(ErrorFields.SUCCESS))
                {
                    // Unlike ProcessReturnPointsResponse, no returnDetails object is created on
                    // the cancel result.
                    if (velviriaReturnPointsResponse != null)
                    {
                        if (velviriaReturnPointsResponse.returnPointsSuccess)
                        {
                            cancelPointResponse.transactionInformation = new TransactionInformation();
                            cancelPointResponse.transactionInformation.transactionReferenceCode = velviriaReturnPointsResponse.transactionNumber;
                            cancelPointResponse.status = PopulateStatus(ErrorFields.SUCCESS, new Dictionary<string, string>(), true);
                        }
                        else
                        {
                            //this is a workaround for situations when getting a failure message like
                            //{"Service returned an invalid state for request. 'Invalid ws_request request:wrong account number'"}
                            if (!string.IsNullOrWhiteSpace(velviriaReturnPointsResponse.ReturnPointsFailureResponse.failureMessage))
                                _failureMessage = velviriaReturnPointsResponse.ReturnPointsFailureResponse.failureMessage;
                            // Cancel failures go through the return-failure mapping, so they get
                            // the same status codes as returns.
                            cancelPointResponse.status = GetMarsStatusFromVelviriaResponse(velviriaReturnPointsResponse.ReturnPointsFailureResponse, _failureMessage);
                        }
                    }
                }
                else
                {
                    cancelPointResponse.status = serviceCallStatus;
                }
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// This method builds the Cancel Points request to be sent by the DoReturnPoint service call towards the Velviria provider.
        /// </summary>
        /// <param name="searchOptions"></param>
        /// <param name="applicationData"></param>
        /// <returns></returns>
        ReturnPointsRequest BuildCancelPointsRequest(CancelPointsSearchOptions searchOptions, ApplicationData applicationData)
        {
            ReturnPointsRequest pCancelPointsRequest = null;

            try
            {
                pCancelPointsRequest = new ReturnPointsRequest();
                pCancelPointsRequest.accountRequest = new AccountRequest();

                if (searchOptions.participantIdentity != null)
                    pCancelPointsRequest.accountRequest.accountNumber = searchOptions.participantIdentity.accountIdentifier;

                // cancelDetails and its two parts are each optional. Missing parts leave the
                // matching request fields unset.
                if (searchOptions.cancelDetails != null)
                {
                    if (searchOptions.cancelDetails.cancelOrderInformation != null)
                    {
                        pCancelPointsRequest.referencedOrderId = searchOptions.cancelDetails.cancelOrderInformation.originalOrderId;
                    }

                    if (searchOptions.cancelDetails.cancelInformation != null)
                    {
                        // The cancel amount is sent in the return amount field, because the
                        // partner only exposes the return operation.
                        pCancelPointsRequest.pointReturnAmount = searchOptions.cancelDetails.cancelInformation.pointAmount.ToString();
                        pCancelPointsRequest.invoiceNumber = searchOptions.cancelDetails.cancelInformation.invoiceId;
                        pCancelPointsRequest.returnDescription = searchOptions.cancelDetails.cancelInformation.pointDescription;
                    }
                }
            }
            catch 
            {
                throw;
            }

            return pCancelPointsRequest;
        }

        /// <summary>
        /// Utility method to ensure all required parameters are populated before a webservice invokation is done.
        /// </summary>
        /// <returns></returns>
        ServiceStatus ValidateCancelPointsRequest()
        {
            ServiceStatus status = null;

            try
            {
                // Cancel validation always returns SUCCESS.
                status = PopulateStatus(ErrorFields.SUCCESS, null, true);
            }
            catch 
            {
                throw;
            }

            return status;
        }

        /// <summary>
        /// This method initializes the response structure that is returned by the CacelPoints service call.
        /// </summary>
        /// <returns></returns>
        CancelPointsSearchResult InitializeCancelPointsResponse()
        {
            CancelPointsSearchResult cancelPointResponse = null;

            try
            {
                cancelPointResponse = new CancelPointsSearchResult();
            }
            catch 
            {
                throw;
            }

            return cancelPointResponse;
        }


        /// <summary>
        /// Creates an event which encapsulates all the parameters that we want to log in the case of a provider based event.
        /// The properties for this event would be different than those created for service based events. But, both are sublcasses - hence the grouping can be done in one event call.
        /// </summary>
        /// <param name="parentEvent"></param>
        void InitializeProviderEvent(IEvent parentEvent, string operationName)
        {
            try
            {
                string providerName = "Velviria";
                // The event name is "Velviria." plus the operation, for example
                // "Velviria.PointBalance". The service ID is looked up from this name. The client
                // name comes from marsEvent, which must already be set by the calling operation.
                providerEvent = InitializeEvent(providerName + "." + operationName, marsEvent.ClientName, parentEvent);

                // The event is recorded once here as in progress, and again by UpdateProviderEvent
                // with its end time and mode.
                EventServiceHelper.CreateEvent(providerEvent as MMSEvent);
            }
            catch 
            {
                throw;
            }
        }


        /// <summary>
        /// Updates the provider based event with its end time and mode and logs it again.
        /// </summary>
        /// <param name="mode"></param>
        void UpdateProviderEvent(Mode mode)
        {
            try
            {
                providerEvent.EndDateTime = DateTime.Now;
                providerEvent.Mode = mode;
                EventServiceHelper.CreateEvent(providerEvent as MMSEvent);
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// Creates an event object and populates the usual parameters to it.
        /// </summary>
        /// <param name="serviceCode"></param>
        /// <param name="clientName"></param>
        /// <param name="parentEvent"></param>
        /// <returns></returns>
        IEvent InitializeEvent(string serviceCode, string clientName, IEvent parentEvent)
        {
            IEvent alertEvent = null;

            try
            {
                alertEvent = new MMSEvent();
                // The child event shares the parent's TransactionID, so all provider calls for one
                // request can be grouped.
                alertEvent.ParentEvent = parentEvent as MMSEvent;
                alertEvent.EventID = System.Guid.NewGuid();
                alertEvent.TransactionID = parentEvent.TransactionID;
                alertEvent.ServiceID = EventServiceHelper.GetServiceIdFromServiceCode(serviceCode);
                alertEvent.ClientName = clientName;
                alertEvent.StartDateTime = DateTime.Now;
                alertEvent.Mode = Mode.InProgress;
            }
            catch 
            {
                throw;
            }

            return alertEvent;
        }

        /// <summary>
        /// This method builds the pointbalance request object to be passed to the method which invokes the PointBalance service call for Velviria service.
        /// </summary>
        /// <param name="participantIdentity"></param>
        /// <param name="appData"></param>
        /// <returns></returns>
        AccountRequest BuildPointBalanceRequest(ParticipantIdentity participantIdentity, ApplicationData appData)
        {
            AccountRequest velviriaPointBalanceRequest = null;

            try
            {
                velviriaPointBalanceRequest = new AccountRequest();
                // A null participantIdentity or appData leaves the matching request fields unset
                // instead of failing.
                if (participantIdentity != null)
                    velviriaPointBalanceRequest.accountNumber = participantIdentity.accountIdentifier;

                if (appData != null)
                {
                    // ProgramId from the application attributes is sent to Velviria as
                    // PartnerIdentifier.
                    velviriaPointBalanceRequest.PartnerIdentifier = appData.GetAttributeValueByCd("ProgramId");
                    velviriaPointBalanceRequest.clientIdentifier = appData.GetAttributeValueByCd("ClientIdentifier");
                }
            }
            catch 
            {
                throw;
            }

            return velviriaPointBalanceRequest;
        }

        /// <summary>
        /// This method validates the pointbalance requests that is sent to the provider.
        /// </summary>
        /// <returns></returns>
        ServiceStatus ValidatePointBalanceRequest()
        {
            ServiceStatus status = null;

            try
            {
                // Point balance validation has no checks and always returns SUCCESS, so the
                // service call is always attempted.
                status = PopulateStatus(ErrorFields.SUCCESS, null, true);
            }
            catch 
            {
                throw;
            }

            return status;
        }


        #endregion 
        #endregion

        #region --IDisposabale implementation--

        string _failureMessage = null;
        // Track whether Dispose has been called.
        private bool disposed = false;
        /// <summary>
        /// Finalizer
        /// </summary>
        ~VelviriaPointBankService()
        {
            Dispose(false);
        }


        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern. Dispose(bool disposing) executes in two distinct scenarios.  If disposing equals true, 
        /// the method has been called directly or indirectly by a user's code you can dispose both managed and unmanaged resources.  If disposing 
        /// equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects, 
        /// only unmanaged resources.
        /// </summary>
        /// <param name="disposeManagedResources"></param>
        protected virtual void Dispose(bool disposeManagedResources)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                // No managed resources are held, so disposing only sets the flag. The proxies are
                // not kept between calls.
                if (disposeManagedResources)
                {
                }
                // Note that this is not thread safe.
                // Another thread could start disposing the object
                // after the managed resources are disposed,
                // but before the disposed flag is set to true.
                // If thread safety is necessary, it must be
                // implemented by the client.
                disposed = true;
            }
        }
        #endregion
    }

}
