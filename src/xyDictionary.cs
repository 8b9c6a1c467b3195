/*
 * Defines a string-keyed collection of xyObjects that mirrors the array contract: put overloads
 * accept plain values or xyObjects and return an xyObject, typed getXy accessors return wrappers,
 * plain getters return raw values, and containsKey, remove and getKeys manage the set of keys.
 */
namespace xyObjects
{
    // Dictionary to be used by the user.
    public interface xyDictionary : xyObject
    {

        xyObject getXyObject(string key);
        xyDictionary getXyDictionary(string key);
        xyArray getXyArray(string key);
        xyString getXyString(string key);
        xyFloat getXyFloat(string key);
        xyInteger getXyInteger(string key);
        xyDouble getXyDouble(string key);
        xyLong getXyLong(string key);
        xyChar getXyChar(string key);
        xyBoolean getXyBoolean(string key);
        xyShort getXyShort(string key);
        xyByte getXyByte(string key);
        xyBinary getXyBinary(string key);

        string getString(string key);
        float getFloat(string key);
        int getInteger(string key);
        double getDouble(string key);
        long getLong(string key);
        char getChar(string key);
        bool getBoolean(string key);
        short getShort(string key);
        byte getByte(string key);
        byte[] getBinary(string key);

        xyObject put(string key, xyObject o);
        xyObject put(string key, string s);
        xyObject put(string key, float f);
        xyObject put(string key, int i);
        xyObject put(string key, double d);
        xyObject put(string key, long l);
        xyObject put(string key, char c);
        xyObject put(string key, bool b);
        xyObject put(string key, short s);
        xyObject put(string key, byte b);
        xyObject put(string key, byte[] bytes);

        bool containsKey(string key);
        xyObject remove(string key);
        /// <summary>
        /// getKeys returns the keys as an array, which is the way to walk the dictionary because,
        /// unlike xyArray, it is not declared IEnumerable.
        /// </summary>
        string[] getKeys();
    }
}
