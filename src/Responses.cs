using System;
using System.Globalization;
namespace Activate
{
    public enum DBStates { notActiveState, activeState, expiredState, updateState, lockState }
    /// <summary>
    /// operationFailed comes first, so a response that no reply has filled in has not succeeded.
    /// </summary>
    public enum DBOperationStatus { operationFailed, operationSucceeded, connectionFailed }
    public class OperationResponse
    {
        public Exception es;
        public DBOperationStatus status;
    }
    public class CheckResponse : OperationResponse
    {
        public DBStates _state;
        public DateTime _firstActivation;
    }
    public class ActivationResponse : OperationResponse { }
    public class LockResponse : OperationResponse { }
    public class ReturnResponse : OperationResponse
    {
        public ReturnResponse(DBOperationStatus status) { this.status = status; }
    }
    public class TestResponse : OperationResponse { }
    public static class OperationResponseFactory
    {
        /// <summary>
        /// Reads the server's reply: kind;status;error, and for kind check also ;state;firstActivation.
        /// </summary>
        /// <param name="reply">The string the server sent back.</param>
        /// <returns>The response of the reply's kind, or a plain OperationResponse for any other kind.</returns>
        public static OperationResponse Create(string reply)
        {
            string[] f = reply.Split(';');
            OperationResponse ret;
            switch (f[0])
            {
                case "check":
                    CheckResponse cr = new CheckResponse();
                    cr._state = Enum.Parse<DBStates>(f[3]);
                    // A code never activated counts its period from the time the reply was read.
                    cr._firstActivation = f[4] == "" ? DateTime.Now : DateTime.Parse(f[4], CultureInfo.InvariantCulture);
                    ret = cr;
                    break;
                case "activate": ret = new ActivationResponse(); break;
                case "lock": ret = new LockResponse(); break;
                case "return": ret = new ReturnResponse(DBOperationStatus.operationFailed); break;
                default: ret = new OperationResponse(); break;
            }
            ret.status = Enum.Parse<DBOperationStatus>(f[1]);
            if (f[2] != "")
            {
                // The error names an Activate error class; a name that is none of them gives DBOperationError.
                Type t = typeof(ActivationError).Assembly.GetType("Activate." + f[2]);
                if (t != null && typeof(ActivationError).IsAssignableFrom(t)) ret.es = (Exception)Activator.CreateInstance(t);
                else ret.es = new DBOperationError();
            }
            return ret;
        }
    }
}
