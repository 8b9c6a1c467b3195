/*
 * Declares an xyObject holding a single short through get and set.
 */
namespace xyObjects
{
    // xyShort interface
    public interface xyShort : xyObject
    {
        short get();
        void set(short s);
    }
}
