namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Each value has a matching SetAmbientMode setter on IDorranixEnvironment.
    /// </summary>
    public enum AmbientMode
    {
        Skybox,
        Gradient,
        Color
    }
}
