/*
 * Names the six box faces; each member's integer value indexes a FacesLocations slot.
 */
namespace Elements.Core
{
    public enum FaceLocation
    {
        Front,
        Right,
        Back,
        Left,
        Top,
        Bottom
    };
}
