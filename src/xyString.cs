namespace xyObjects
{
    // String to be used by the user.
    public interface xyString : xyObject
    {
        // Gets the managed C# string.
        string get();
        // Sets the managed C# string.
        void set(string s);
    }
}
