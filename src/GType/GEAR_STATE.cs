/*
 * Gear state is either EDIT (0) or READY (1).
 */
namespace GType
{
    public enum GEAR_STATE
    {
        EDIT,
        READY
    }
}
