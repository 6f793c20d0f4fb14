namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Marks the scene components whose runtime counterpart the host creates.
    /// </summary>
    public interface IDorranixControlComponent
    {
    }
}
