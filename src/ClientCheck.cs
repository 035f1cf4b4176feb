/*
 * Asks the server for the current state of a license code, using one connection per call. Run
 * connects, writes the request and reads a single reply. Socket errors become a CheckResponse with
 * es set and status connectionFailed. Stream failures while reading are thrown as
 * ConnectionHaveBeenBroken. The activate, lock and return clients call it before acting on a code.
 */
using System;
using System.Net.Sockets;
using System.IO;
using Activate;
using License;
namespace Client
{
   public  class ClientCheck:Client
    {
        public ClientCheck(SerwerConfiguaration cfg) : base(cfg) { }
        /// <summary>
        /// Sprawdza aktualny stan kodu.
        /// </summary>
        /// <param name="cr">Udostępnia aktualny kod.</param>
        /// <returns>
        /// Odpowiedz może zawierać informację o stanie lub informację o wykonaniu z powodu
        /// niepowodzenia. W drugim przypadku istnieje wyjątek.
        /// </returns>
        public CheckResponse Run(CheckRequest cr)
        {
            try
            {
                // If connect throws, _connection stays unset and disconnect in finally skips
                // closing it.
                this.connect();
                return this.askForState(cr);
            }
            catch (SocketException e)
            {
                CheckResponse ret = new CheckResponse();
                switch (e.SocketErrorCode)
                {

                    case SocketError.TimedOut:
                        ret.es = new ConectionTimeOutError();
                        break;
                    case SocketError.ConnectionRefused:
                        ret.es = new ConectionError();
                        break;
                    default:
                        // Any other socket error is reported with its numeric ErrorCode appended
                        // to the message.
                        ret.es = new Exception("ConectionError: " + e.ErrorCode);
                        break;


                }
                ret.status = DBOperationStatus.connectionFailed;
                return ret;

            }

            finally { this.disconnect(); }
        }
        private CheckResponse askForState(CheckRequest ar)
        {

            BinaryWriter bw = new BinaryWriter(_connection.GetStream());
            bw.Write(ar.ToString());
            
            
            try
            {
                OperationResponse gr = OperationResponseFactory.Create(new BinaryReader(_connection.GetStream()).ReadString());
                // A reply of another type yields an empty CheckResponse whose es is copied from
                // it, so es may stay null.
                if (gr is CheckResponse)
                    return (CheckResponse)gr;
                else
                {
                    CheckResponse tmp = new CheckResponse();
                    tmp.es = gr.es;
                    return tmp;
                }
            }
            catch (Exception ex)
            {

                // EndOfStreamException is itself an IOException, so both checks lead to the same
                // thrown error.
                if (ex is EndOfStreamException) throw new ConnectionHaveBeenBroken();

                if (ex is IOException) throw new ConnectionHaveBeenBroken();

                throw ex;
            }
        }
    }
}
