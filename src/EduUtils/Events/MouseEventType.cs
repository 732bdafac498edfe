// The pointer events a MouseEventSystem receives. The upper-case and mixed-case names callers use
// for the same event are aliases of the same value.
namespace EduUtils.Events
{
    public enum MouseEventType
    {
        DOWN,
        UP,
        CLICKED,
        OVER,
        EXIT,

        MOUSE_DOWN = DOWN,
        MouseDown = DOWN,
        MOUSE_UP = UP,
        Click = CLICKED
    }
}
