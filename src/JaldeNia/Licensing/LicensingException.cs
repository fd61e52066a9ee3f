using System;

namespace JaldeNia.Licensing
{
    /// <summary>
    /// A licensing failure: a check that could not be completed or an answer the client cannot use.
    /// </summary>
    [Serializable]
    internal class LicensingException : Exception
    {
        public LicensingException(string message) : base(message) { }

        public LicensingException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// The licensing server refused to activate a license; Code is the server's reason.
    /// </summary>
    [Serializable]
    internal class ActivationException : LicensingException
    {
        public ActivationException(ActivationErrorCode code)
            : base(string.Format("The licensing server refused the activation: {0}.", code))
        {
            Code = code;
        }

        public ActivationErrorCode Code { get; private set; }
    }

    /// <summary>
    /// The licensing server refused to deactivate a license; Code is the server's reason.
    /// </summary>
    [Serializable]
    internal class DeactivationException : LicensingException
    {
        public DeactivationException(DeactivationErrorCode code)
            : base(string.Format("The licensing server refused the deactivation: {0}.", code))
        {
            Code = code;
        }

        public DeactivationErrorCode Code { get; private set; }
    }
}
