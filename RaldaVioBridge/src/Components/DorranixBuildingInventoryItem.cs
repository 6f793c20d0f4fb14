/*
 * Gives an inventory item category 3, which the base component passes on at Start.
 */
namespace RaldaVio.Bridge.Components
{
    public class DorranixBuildingInventoryItem : DorranixInventoryItem
    {
        public override int Category => 3;
    } 
}
