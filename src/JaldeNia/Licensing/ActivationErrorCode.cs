/*
 * Error codes for activation, deactivation and trial requests; each enum has None = 0 and
 * IncorrectRequest = 1, and later members number on implicitly.
 */
namespace JaldeNia.Licensing
{
    internal enum ActivationErrorCode {
        None = 0,
        IncorrectRequest = 1,
        IncorrectRequestFormat,
        IncorrectRequestParams,
        DatabaseConnectionError,
        DatabaseSaveError,
        DatabaseRetrievalError,
        LimitReached,
        LicenseNotRegistered
    }
    
    internal enum DeactivationErrorCode {
        None = 0,
        IncorrectRequest = 1,
        IncorrectRequestFormat,
        IncorrectRequestParams,
        DatabaseConnectionError,
        DatabaseSaveError,
        DatabaseRetrievalError,
        /// <summary>
        /// NotActivated is 7, the same number as LimitReached in ActivationErrorCode, so casting
        /// between these enums by number mixes meanings.
        /// </summary>
        NotActivated
    }
    
    internal enum TrialErrorCode {
        None = 0,
        IncorrectRequest = 1,
        IncorrectRequestFormat,
        /// <summary>
        /// TrialErrorCode has no IncorrectRequestParams, so DatabaseConnectionError is 3 here but 4
        /// in the other two enums.
        /// </summary>
        DatabaseConnectionError,
        DatabaseSaveError
    }
}
