/*
 * Declares an xyObject holding a single double through get and set.
 */
namespace xyObjects
{
    // xyDouble interface
    public interface xyDouble : xyObject
    {
        double get();
        void set(double d);
    }
}
