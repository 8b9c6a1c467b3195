/*
 * Declares an xyObject holding a single float through get and set.
 */
namespace xyObjects
{
    // xyFloat interface
    public interface xyFloat : xyObject
    {
        float get();
        void set(float f);
    }
}
