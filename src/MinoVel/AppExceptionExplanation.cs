namespace MinoVel
{
    /// <summary>
    /// A readable explanation of an exception: a short title and an optional longer message.
    /// </summary>
    internal class AppExceptionExplanation
    {
        public AppExceptionExplanation(string title, string message = null)
        {
            Title = title;
            Message = message;
        }

        public string Title { get; private set; }

        public string Message { get; private set; }
    }
}
