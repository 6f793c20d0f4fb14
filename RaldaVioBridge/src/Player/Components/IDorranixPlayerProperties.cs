namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerProperties
    {
        string NickName { get; }
        string Id { get; }
        /// <summary>
        /// Numeric key for GetPlayerByPhotonID. Id is the string key for GetPlayerByID.
        /// </summary>
        int PhotonId { get;}

        // Returns True if this player is LocalPlayer
        bool IsLocal { get; }
    }
}
