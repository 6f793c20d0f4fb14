using System.Text.Json;

namespace RaldaVio.Common.Response
{
    public enum ResponseStatus
    {
        SUCCESSFUL,
        FAILED
    }

    /// <summary>
    /// Why a request failed: the server's title (or the transport's message), the HTTP status code
    /// (0 when no answer came) and a line for the log.
    /// </summary>
    public class ResponseError
    {
        public readonly string Title;
        public readonly int Status;
        private readonly string _details;

        public ResponseError(string title, int status, string details)
        {
            Title = title;
            Status = status;
            _details = details;
        }

        public string GetLogMessage()
        {
            return $"{Status} {Title}: {_details}";
        }
    }

    /// <summary>
    /// One answer of the platform's server: the status, the body as text and as bytes, or the error.
    /// </summary>
    public class ResponseObject
    {
        private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true
        };

        public ResponseStatus Status { get; }
        public ResponseError Error { get; }
        public string Data { get; }
        public byte[] RawData { get; }

        public bool IsEmpty => string.IsNullOrEmpty(Data);

        public ResponseObject(string data, byte[] rawData)
        {
            Status = ResponseStatus.SUCCESSFUL;
            Data = data;
            RawData = rawData;
        }

        public ResponseObject(ResponseError error, string data)
        {
            Status = ResponseStatus.FAILED;
            Error = error;
            Data = data;
        }

        /// <summary>
        /// Reads the text body as JSON into T's public fields; an empty body gives default.
        /// </summary>
        public T LoadAs<T>()
        {
            return IsEmpty ? default : JsonSerializer.Deserialize<T>(Data, _jsonOptions);
        }

        public static explicit operator ResponseStatus(ResponseObject response)
        {
            return response.Status;
        }
    }
}
