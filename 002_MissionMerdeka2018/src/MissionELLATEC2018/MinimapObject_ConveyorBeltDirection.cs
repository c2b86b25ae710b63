/*
 * Links a minimap object to the conveyor belt its icon reads.
 */
namespace MissionELLATEC2018
{
    
    public class MinimapObject_ConveyorBeltDirection : MinimapObject
    {
        public ConveyorBelt conveyorBelt;
    }
}
