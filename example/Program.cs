/*
 * Parses a command and a licence code from the arguments, builds one check request with this
 * computer's identifier, runs the matching client against the configured server and prints a
 * one-line summary of the response, or the exception's type name if the run throws.
 */
using System;
using Activate;
using Client;
using UserPC;
namespace Example
{
    class Program
    {
        /// <summary>
        /// Runs one client: &lt;check|activate|lock|return|test&gt; &lt;code&gt; [server address], and
        /// prints the response's type, status, error and, for check, the state.
        /// </summary>
        static void Main(string[] args)
        {
            CheckRequest cr = new CheckRequest(args[1], new PCID().ToString());
            // A third argument passes the server address to TestServer; without one its default
            // settings apply.
            TestServer cfg = args.Length > 2 ? new TestServer(args[2]) : new TestServer();
            try
            {
                OperationResponse r;
                switch (args[0])
                {
                    case "check": r = new ClientCheck(cfg).Run(cr); break;
                    case "activate": r = new ClientActivate(cfg).Run(cr); break;
                    case "lock": r = new ClientLock(cfg).Run(cr); break;
                    case "return": r = new ClientReturn(cfg).Run(cr); break;
                    case "test": r = new ClientTestConnection(cfg).Test(); break;
                    default: Console.WriteLine("usage: <check|activate|lock|return|test> <code> [server address]"); return;
                }
                // Only a CheckResponse carries a state, so other kinds print nothing after the
                // error name.
                string state = r is CheckResponse ? " " + ((CheckResponse)r)._state : "";
                Console.WriteLine(r.GetType().Name + " " + r.status + " " + (r.es == null ? "none" : r.es.GetType().Name) + state);
            }
            catch (Exception ex) { Console.WriteLine(ex.GetType().Name); }
        }
    }
}
