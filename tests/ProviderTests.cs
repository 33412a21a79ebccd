using Maritz.MMS.Entities.Performance;
using MarsFramework;
using MarsFramework.Entities;
using System;
using Velviria;
using Xunit;

namespace Velviria.Tests
{
    public class ProviderTests
    {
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

        [Fact]
        public void TransactionHistoryAndReversePointsAnswerNotImplemented()
        {
            using (VelviriaPointBankService provider = new VelviriaPointBankService())
            {
                int notImplemented = int.Parse(ErrorFields.NOT_IMPLEMENTED.Split('|')[0]);
                Assert.Equal(notImplemented, provider.TransactionHistory(Request(null)).status.StatusCode);
                Assert.Equal(notImplemented, provider.ReversePoints(Request(null)).status.StatusCode);
            }
        }
    }
}
