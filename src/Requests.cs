/*
 * Builds the ';'-separated request strings the clients send; for example
 * ActivationRequest("AB12-CD34", "PC1", "host", "2025.1") gives
 * "activate;AB12-CD34;PC1;host;2025.1".
 */
namespace Activate
{
    /// <summary>
    /// Each request goes to the server as its ToString(): its kind and fields separated by ';'.
    /// </summary>
    public class CheckRequest
    {
        public string code;
        public string PC;
        /// <summary>
        /// Only CheckRequest keeps public fields and builds its text in ToString, so changing code
        /// or PC after construction changes what is sent; the other requests fix their text when
        /// built.
        /// </summary>
        public CheckRequest(string code, string pc) { this.code = code; PC = pc; }
        public override string ToString() { return "check;" + code + ";" + PC; }
    }
    public class ActivationRequest
    {
        private string _text;
        public ActivationRequest(string code, string pc, string host, string version) { _text = string.Join(";", "activate", code, pc, host, version); }
        public override string ToString() { return _text; }
    }
    public class LockRequest
    {
        private string _text;
        public LockRequest(string code, string pc) { _text = "lock;" + code + ";" + pc; }
        public override string ToString() { return _text; }
    }
    public class ReturnRequest
    {
        private string _text;
        public ReturnRequest(string code, string pc, string host, string version) { _text = string.Join(";", "return", code, pc, host, version); }
        public override string ToString() { return _text; }
    }
}
