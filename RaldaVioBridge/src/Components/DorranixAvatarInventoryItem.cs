/*
 * Gives an inventory item category 0, which the base component passes on at Start.
 */
namespace RaldaVio.Bridge.Components
{
    public class DorranixAvatarInventoryItem : DorranixInventoryItem
    {
        public override int Category => 0;
    } 
}
