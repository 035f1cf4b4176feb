using System;
namespace Activate
{
    /// <summary>
    /// Base of the errors that a request can end in; a reply's error field names one of these classes.
    /// </summary>
    public class ActivationError : Exception { }
    public class ConectionError : ActivationError { }
    public class ConectionTimeOutError : ActivationError { }
    public class ConnectionHaveBeenBroken : ActivationError { }
    public class DBOperationError : ActivationError { }
    public class LicenseExpiredError : ActivationError { }
    public class CodeHaveBeedActivatedBefore : ActivationError { }
    public class CodeHasBeedUpdated : ActivationError { }
    public class CodeHasBeedLocked : ActivationError { }
    public class UnhandeledRequest : ActivationError { }
    public class ReturnNotActiveCode : ActivationError { }
}
