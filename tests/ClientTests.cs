/*
 * Runs each client against a ScriptedServer that answers with canned replies in order, then checks
 * both the exact request strings the client sent and the error, status and state of the response
 * it returned; a refused request shows up as only the check request being recorded.
 */
using System;
using Activate;
using Client;
using UserPC;
using Xunit;
namespace Tests
{
    public class ClientTests
    {
        const string NotActive = "check;operationSucceeded;;notActiveState;";
        /// <summary>
        /// Parsed with the invariant culture, this date becomes 2 January 2026, 03:04:05.
        /// </summary>
        const string Active = "check;operationSucceeded;;activeState;2026-01-02T03:04:05";
        static CheckRequest Request = new CheckRequest("AB12-CD34", "PC1");

        [Fact]
        public void CheckReturnsTheStateThatTheServerReports()
        {
            ScriptedServer s = new ScriptedServer(Active);
            CheckResponse r = new ClientCheck(s.Cfg).Run(Request);
            Assert.Equal(new[] { "check;AB12-CD34;PC1" }, s.Requests);
            Assert.Null(r.es);
            Assert.Equal(DBStates.activeState, r._state);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), r._firstActivation);
        }

        [Fact]
        public void ActivateSendsTheActivationForANotActiveCode()
        {
            ScriptedServer s = new ScriptedServer(NotActive, "activate;operationFailed;ActivationError");
            ActivationResponse r = new ClientActivate(s.Cfg).Run(Request);
            // Activation keeps the request's PC but adds this machine's host name and the version
            // 2025.1.
            Assert.Equal(new[] { "check;AB12-CD34;PC1", "activate;AB12-CD34;PC1;" + new HostName() + ";2025.1" }, s.Requests);
            Assert.IsType<ActivationError>(r.es);
            Assert.Equal(DBOperationStatus.operationFailed, r.status);
        }

        [Fact]
        public void LockSendsTheLockForAnActiveCode()
        {
            ScriptedServer s = new ScriptedServer(Active, "lock;operationFailed;ActivationError");
            LockResponse r = new ClientLock(s.Cfg).Run(Request);
            // Unlike activation, the lock request carries this machine's PCID instead of the
            // request's PC1.
            Assert.Equal(new[] { "check;AB12-CD34;PC1", "lock;AB12-CD34;" + new PCID() }, s.Requests);
            Assert.IsType<ActivationError>(r.es);
        }

        [Fact]
        public void ReturnSendsTheReturnAfterTheCheck()
        {
            ScriptedServer s = new ScriptedServer(Active, "return;operationFailed;ActivationError");
            ReturnResponse r = new ClientReturn(s.Cfg).Run(Request);
            // The return request leaves the host field empty.
            Assert.Equal(new[] { "check;AB12-CD34;PC1", "return;AB12-CD34;PC1;;2025.1" }, s.Requests);
            Assert.IsType<ActivationError>(r.es);
        }

        [Theory]
        [InlineData("activeState", typeof(CodeHaveBeedActivatedBefore))]
        [InlineData("expiredState", typeof(LicenseExpiredError))]
        [InlineData("updateState", typeof(CodeHasBeedUpdated))]
        [InlineData("lockState", typeof(CodeHasBeedLocked))]
        public void ActivateRefusesACodeInAnotherState(string state, Type error)
        {
            ScriptedServer s = new ScriptedServer("check;operationSucceeded;;" + state + ";");
            Assert.IsType(error, new ClientActivate(s.Cfg).Run(Request).es);
            // A refused activation sends nothing after the check.
            Assert.Single(s.Requests);
        }

        [Fact]
        public void LockRefusesANotActiveCode()
        {
            ScriptedServer s = new ScriptedServer(NotActive);
            Assert.IsType<ReturnNotActiveCode>(new ClientLock(s.Cfg).Run(Request).es);
            Assert.Single(s.Requests);
        }

        /// <summary>
        /// The test expects DBOperationError both for an empty error field, which the factory
        /// leaves null, and for CheckResponse, a class name that exists but is no ActivationError.
        /// </summary>
        [Theory]
        [InlineData("other;operationFailed;CodeHasBeedLocked", typeof(CodeHasBeedLocked))]
        [InlineData("other;operationFailed;", typeof(DBOperationError))]
        [InlineData("other;operationFailed;CheckResponse", typeof(DBOperationError))]
        public void ActivateTakesAReplyOfAnotherKindAsAnError(string reply, Type error)
        {
            ScriptedServer s = new ScriptedServer(NotActive, reply);
            Assert.IsType(error, new ClientActivate(s.Cfg).Run(Request).es);
        }

        [Fact]
        public void AConnectionClosedWithNoReplyIsBroken()
        {
            // With no replies scripted, the server closes the connection unanswered, and the
            // client is expected to throw rather than return a response.
            ScriptedServer s = new ScriptedServer();
            Assert.Throws<ConnectionHaveBeenBroken>(() => new ClientCheck(s.Cfg).Run(Request));
        }

        [Fact]
        public void CheckOnAClosedPortIsAConnectionError()
        {
            ScriptedServer s = new ScriptedServer();
            // Stopping the listener closes the port, so the connection is refused and the client
            // is expected to return a response marked connectionFailed instead of throwing.
            s.Listener.Stop();
            CheckResponse r = new ClientCheck(s.Cfg).Run(Request);
            Assert.IsType<ConectionError>(r.es);
            Assert.Equal(DBOperationStatus.connectionFailed, r.status);
        }

        [Theory]
        [InlineData(60, typeof(LicenseExpiredError), 1)]
        [InlineData(null, typeof(ActivationError), 2)]
        public void ActivateRefusesATimeBoxedCodeOnlyAfterItsPeriod(int? daysAgo, Type error, int requests)
        {
            // With a T30 code, a first activation 60 days back is past the 30-day period, so
            // activation is refused after the check alone; an empty date makes the factory start
            // the period now, so the activation is sent and the server's ActivationError comes
            // back.
            string first = daysAgo == null ? "" : DateTime.Now.AddDays(-daysAgo.Value).ToString("s");
            ScriptedServer s = new ScriptedServer(NotActive + first, "activate;operationFailed;ActivationError");
            Assert.IsType(error, new ClientActivate(s.Cfg).Run(new CheckRequest("AB12-CD34-T30", "PC1")).es);
            Assert.Equal(requests, s.Requests.Count);
        }

        [Theory]
        [InlineData(true, null)]
        [InlineData(false, typeof(ConectionError))]
        public void TestConnectionReportsARefusedConnection(bool listening, Type error)
        {
            ScriptedServer s = new ScriptedServer();
            if (!listening) s.Listener.Stop();
            // es?.GetType() gives null when no error was set, which matches the listening case.
            Assert.Equal(error, new ClientTestConnection(s.Cfg).Test().es?.GetType());
        }
    }
}
