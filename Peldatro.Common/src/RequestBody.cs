namespace Peldatro.Common
{
    /// <summary>
    /// A request body that carries one value.
    /// </summary>
    public class RequestBody<T>
    {
        public RequestBody(T body)
        {
            Body = body;
        }

        public T Body { get; }
    }
}
