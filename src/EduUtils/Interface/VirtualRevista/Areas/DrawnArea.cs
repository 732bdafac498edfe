// An area drawn on a magazine page.
namespace EduUtils.Interface.VirtualRevista.Areas
{
    public class DrawnArea
    {
        public Pages Side;
    }
}
