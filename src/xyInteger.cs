/*
 * Declares an xyObject holding a single int through get and set.
 */
namespace xyObjects
{
    // xyInteger interface
    public interface xyInteger : xyObject
    {
        int get();
        void set(int i);
    }
}
