// Holds the delegate type of mouse event handlers.
namespace EduUtils.Events
{
    public class GenericMouseEvent<T>
    {
        public delegate void MouseDelegate(T target, MouseEventType type);
    }
}
