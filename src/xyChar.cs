namespace xyObjects
{
    // xyChar interface
    public interface xyChar : xyObject
    {
        // get the char value
        char get();

        // set the char value
        void set(char c);
    }
}
