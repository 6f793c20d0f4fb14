namespace RaldaVio.SDK.Controllers
{
    /// <summary>
    /// The signed-in user's data; the token is sent with every request to the platform's server.
    /// </summary>
    public static class DataController
    {
        public static string Token { get; set; }
    }
}
