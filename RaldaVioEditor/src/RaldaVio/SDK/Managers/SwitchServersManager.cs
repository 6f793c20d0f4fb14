namespace RaldaVio.SDK.Managers
{
    /// <summary>
    /// Whether the editor talks to the platform's test servers instead of production.
    /// </summary>
    public static class SwitchServersManager
    {
        public static bool TestServersUsed { get; set; }
    }
}
