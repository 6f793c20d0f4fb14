/*
 * Gives an inventory item category 1, which the base component passes on at Start.
 */
namespace RaldaVio.Bridge.Components
{
    public class DorranixWearableInventoryItem : DorranixInventoryItem
    {
        public override int Category => 1;
    } 
}
