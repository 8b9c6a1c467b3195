/*
 * Declares an xyObject holding a byte array through get and set.
 */
namespace xyObjects
{
    // xyBinary interface
    public interface xyBinary : xyObject
    {
        byte[] get();
        void set(byte[] bytes);
    }
}
