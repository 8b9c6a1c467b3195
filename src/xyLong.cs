/*
 * Declares an xyObject holding a single long through get and set.
 */
namespace xyObjects
{
    // xyLong interface
    public interface xyLong : xyObject
    {
        long get();
        void set(long l);
    }
}
