/*
 * Activates a license code. It first asks the server for the code's state through a separate
 * ClientCheck, which uses its own connection. Only a code that is not yet active goes on to
 * activation. For a time-boxed license, that also needs the period since the first activation not
 * to have passed. The code is then sent as an activation request over this object's own
 * connection, and the server's reply is returned. Check failures and states that cannot be
 * activated come back in es, while connection and activation errors are thrown.
 */
using System;
using Activate;
using License;
using System.IO;
using System.Net.Sockets;
using UserPC;
namespace Client
{
  public class ClientActivate:Client
    {
        public ClientActivate(SerwerConfiguaration cfg) : base(cfg) { }
        /// <summary>
        /// Rejestruje komputer w systemie weryfikacji.        
        /// </summary>
        /// <param name="cr">Udostępnia kod licencyjny oraz identyfikator komputera.</param>
        /// <returns>
        /// Odpowiedz może zawierać informację o powodzeniu lub niepowodzeniu.
        /// W przypadku niepowodzenia zwraca stosowny obiekt wyjątku.
        /// Wyjątek jest również rzucany.
        /// </returns>
  public ActivationResponse Run(CheckRequest cr)
  {                                 
      ActivationResponse ret = new  ActivationResponse();
      ClientCheck ck = new ClientCheck(this._cfg);
      CheckResponse cr2 = ck.Run(cr);
      // A failed state check, such as a refused or timed-out connection, is returned as is,
      // without contacting the server again.
      if (cr2.es != null)  
      {   ret.es = cr2.es;     
          return ret;}       
      switch (cr2._state)
      {         
          case DBStates.notActiveState:
              // The time component is parsed from the code text. Only a TimeBoxedLic is tested for
              // expiry; other kinds go straight to activation.
              TimeLicComponent tmp = new CodeExploded(cr.code.ToString()).GetTime();
              if(tmp is TimeBoxedLic)
              {
                  TimeBoxedLic tm0 = (TimeBoxedLic)tmp;
                  // The error is set once the period from the first activation is over.
                  if (DateTime.Now > cr2._firstActivation.Add(tm0.getLicensePeriod()))
                  {
                      ret.es = new LicenseExpiredError();
                      return ret;
                  }
              }                                  
              try
              {
                  HostName hn = new HostName();
                  String pc = cr.PC;
                  // The request carries the code, the PC identifier given in the check request,
                  // and the local host name.
                  ActivationRequest tar = new ActivationRequest(cr.code.ToString(), pc, hn.ToString(),"2025.1");
                  // connect must run before activate, which writes to the stream of _connection.
                  connect();
                  ret = this.activate(tar);
                  return ret;
              }

              catch (SocketException ex)
              {
                  // Only a refused connection is thrown as ConectionError. Other socket errors end
                  // here, disconnect runs, and the method returns ret still holding a fresh
                  // response with es unset.
                  switch (ex.SocketErrorCode)
                  {
                      case SocketError.ConnectionRefused:
                          throw new ConectionError();

                  }
              }

              catch (ActivationError ex2)
              {
                  ret.es = ex2;
                  throw ex2;
              }

              catch (Exception ex3)
              {
                  ret.es = ex3;
                  throw ex3;
              }
              finally { this.disconnect(); }
              break;
          // Every other state maps to an error object in es, with no activation request sent.
          case DBStates.activeState:
              ret.es = new CodeHaveBeedActivatedBefore();
              break;
          case DBStates.expiredState:
              ret.es = new LicenseExpiredError();
              break;
          case DBStates.updateState: 
              ret.es = new CodeHasBeedUpdated();
              break; 
          case DBStates.lockState:
              ret.es = new CodeHasBeedLocked();
              break;
          default:
              ret.es = new UnhandeledRequest();
              break;
      } 
      return ret;
  }
        /// <summary>
        /// Wykonuje połączenie i wysyła żądanie creacji klucza aktywacyjnego na serwerze.
        /// </summary>
        /// <param name="ar">Przechowuje informacje.</param>
        /// <returns>Przechowuje informację na temat powodzenia lub niepowodzenia operacji.</returns>
  private ActivationResponse activate(ActivationRequest ar) 
  {
      // The request is written as one length-prefixed string, and the reply is read back the same
      // way on the same stream.
      BinaryWriter bw = new BinaryWriter(_connection.GetStream());
      bw.Write(ar.ToString());
      OperationResponse gr;
      ActivationResponse retVal;
      try
      {
          gr = OperationResponseFactory.Create(new BinaryReader(_connection.GetStream()).ReadString());
          // A reply of another response type becomes an ActivationResponse carrying that reply's
          // error, or DBOperationError when it has none.
          if (gr is ActivationResponse)
              retVal = (ActivationResponse)gr;
          else
          {
              ActivationResponse tmp = new ActivationResponse();
              if (gr.es != null) tmp.es = gr.es;
              else tmp.es = new DBOperationError();
              retVal = tmp;
          }
          
      }
      catch(Exception ex)
      {
          // Read failures on the stream become ConnectionHaveBeenBroken. The write happens before
          // this try, so IO errors from writing are not converted.
          if (ex is IOException) throw new ConnectionHaveBeenBroken();
          throw ex;
      }
      return retVal;
  }

 };
}
