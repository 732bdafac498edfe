// The two pages of an open magazine spread.
namespace EduUtils.Interface.VirtualRevista
{
    public enum Pages
    {
        left,
        right
    }
}
