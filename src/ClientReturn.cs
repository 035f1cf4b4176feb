/*
 * Returns a code to the verification server. It runs ClientCheck first and stops only if that
 * check reports an error. Otherwise it sends a ReturnRequest with the code and cr.PC, whatever
 * state was reported. The server's ReturnResponse is returned. A refused connection or
 * ActivationError is thrown, and other socket errors yield a ReturnResponse with operationFailed
 * and no error set.
 */
using System;
using UserPC;
using Activate;
using License;
using System.IO;
using System.Net.Sockets;
namespace Client
{
    public class ClientReturn : Client
    {
        public ClientReturn(SerwerConfiguaration cfg) : base(cfg) { }
        /// <summary>
        /// Zwraca kod lub dezaktywuje komputer z systemu weryfikacji.
        /// </summary>
        /// <param name="cr">Informacja o kodzie i pc.</param>
        /// <returns>
        /// Odpowiedz zawiera informację o powodzeniu lub niepowodzeniu. W przypadku
        /// niepowodzenia w odpowiedzi wstawiany jest stosowny wyjątek oraz rzucany.
        /// </returns>
        public ReturnResponse Run(CheckRequest cr)
        {
            ClientCheck c = new ClientCheck(this._cfg);
            CheckResponse cr2 = c.Run(cr);
            // A failed state check ends here with status operationFailed and the check's error.
            if (cr2.es != null) { ReturnResponse failed = new ReturnResponse(DBOperationStatus.operationFailed); failed.es = cr2.es; return failed; }


            try
            {
                this.connect();
                // The host name field is sent empty, unlike activation, which sends the local host
                // name.
                ReturnRequest rr = new ReturnRequest(cr.code.ToString(), cr.PC, "","2025.1");
                return returnTheCode(rr);
            }
            catch (SocketException ex)
            {
                switch (ex.SocketErrorCode)
                {
                    case SocketError.ConnectionRefused:
                        throw new ConectionError();

                }
            }
            catch (ActivationError ex2)
            {                
                throw ex2;
            }
            finally { this.disconnect(); }
            // Reached only after a socket error other than a refused connection, so es stays
            // unset.
            return new ReturnResponse(DBOperationStatus.operationFailed);

        }
        private ReturnResponse returnTheCode(ReturnRequest rr)
        {    
            
            BinaryWriter bw = new BinaryWriter(_connection.GetStream());
            bw.Write(rr.ToString());
           
            try
            {                
                OperationResponse gr = OperationResponseFactory.Create(new BinaryReader(_connection.GetStream()).ReadString());
                // A reply of another type becomes operationFailed with DBOperationError.
                if (gr is ReturnResponse)
                    return (ReturnResponse)gr;
                else
                { ReturnResponse ret = new ReturnResponse(DBOperationStatus.operationFailed); ret.es = new DBOperationError(); return ret; }

            }
            catch (Exception ex)
            {
                // Read failures become ConnectionHaveBeenBroken; the write above runs outside this
                // try.
                if (ex is IOException) throw new ConnectionHaveBeenBroken();
                throw ex;
            }
        }
    }
}
