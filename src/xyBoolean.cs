/*
 * Declares an xyObject holding a single bool through get and set.
 */
namespace xyObjects
{
    // xyBoolean interface
    public interface xyBoolean : xyObject
    {
        bool get();
        void set(bool b);
    }
}
