/*
 * Declares an xyObject holding a single byte through get and set.
 */
namespace xyObjects
{
    // xyByte interface
    public interface xyByte : xyObject
    {
        byte get();
        void set(byte b);
    }
}
