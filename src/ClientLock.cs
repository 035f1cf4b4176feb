/*
 * Locks a license code. It checks the code's state through ClientCheck, and only when the code is
 * active or updated does it send a LockRequest with the code and this machine's PCID. The server's
 * LockResponse is then returned. A failed check passes its error back in es, any other state
 * yields ReturnNotActiveCode, and a refused connection or ActivationError is thrown. Other socket
 * errors give an empty LockResponse.
 */
using System;
using UserPC;
using Activate;
using License;
using System.IO;
using System.Net.Sockets;
namespace Client
{
        public class ClientLock : Client
        {
            public ClientLock(SerwerConfiguaration cfg) : base(cfg) { }
        /// <summary>
        /// Blokuje kod lub komputer, sprawdza poprzendio stan kodu.
        /// </summary>
        /// <param name="cr">Kod i Identyfikator PC.</param>
        /// <returns>
        /// Odpowiedz zawierajaca informację o powodzeniu lub eksceptione w 
        /// odpowiednim polu wewnatrz struktury odpowiedzi.
        /// </returns>
            public LockResponse Run(CheckRequest cr)
      {
          ClientCheck cc = new ClientCheck(this._cfg);
          CheckResponse cr2 =  cc.Run(cr);
          // The check's error is copied into a new LockResponse, and no lock request is sent.
          if (cr2.es != null) {LockResponse failed = new LockResponse(); failed.es = cr2.es; return failed;}
          if (cr2._state == DBStates.activeState || cr2._state == DBStates.updateState)
          {
                 
                  try
                  {
                      this.connect();
                      // The PC identifier comes from new PCID() on this machine, not from cr.PC.
                      LockRequest lr = new LockRequest(cr.code.ToString(), new PCID().ToString());
                      return this.lockTheCode(lr);
                  }
                  catch (SocketException ex)
                  {
                      // Only a refused connection is thrown; other socket errors fall
                      // through and an empty LockResponse is returned.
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
                  return new LockResponse();
              
          }
          // Reached for any state other than active or updated, including notActiveState,
          // expiredState and lockState.
          LockResponse notActive = new LockResponse(); notActive.es = new ReturnNotActiveCode(); return notActive;

        }
            private LockResponse lockTheCode(LockRequest ar)
            {
           
                BinaryWriter bw = new BinaryWriter(_connection.GetStream());
                bw.Write(ar.ToString());
                try
                {
                OperationResponse gr = OperationResponseFactory.Create(new BinaryReader(_connection.GetStream()).ReadString());
                    // Any other reply type becomes DBOperationError, even when that reply carries
                    // its own error.
                    if (gr is LockResponse)
                        return (LockResponse)gr;
                    else
                    { LockResponse ret = new LockResponse(); ret.es = new DBOperationError(); return ret; }
                }
                catch (Exception ex)
                {
                    // IO failures while reading the reply become ConnectionHaveBeenBroken; the
                    // write above is outside this try.
                    if (ex is IOException) throw new ConnectionHaveBeenBroken();
                    throw ex;
                }
            }
        }
    }
