namespace Business.Exceptions
{
    /// <summary>
    /// A business rule was broken; carries only a message.
    /// </summary>
    public class BusinessException : BusinessExceptionBase
    {
        public BusinessException(string message) : base(message)
        {
        }
    }
}
