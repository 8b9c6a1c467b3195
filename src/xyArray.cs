/*
 * Defines an ordered, index-addressed collection of xyObjects that can also be enumerated: add
 * overloads take plain values or xyObjects and return an int, typed getXy accessors return
 * elements as wrapper objects, and the plain getters return their raw values.
 */
using System;
using System.Collections;

namespace xyObjects
{
    // Array to be used by the user.
    public interface xyArray : IEnumerable, xyObject
    {
        int add(xyObject o);
        int add(string s);
        int add(float f);
        int add(int i);
        int add(double d);
        int add(long l);
        int add(char c);
        int add(bool b);
        int add(short s);
        int add(byte b);
        int add(byte[] bytes);
        /// <summary>
        /// Elements can be removed either by object or by position, and indexOf maps an object to
        /// its position.
        /// </summary>
        void remove(xyObject o);
        void remove(int index);
        int indexOf(xyObject o);

        int size();

        xyObject getXyObject(int index);
        xyDictionary getXyDictionary(int index);
        xyArray getXyArray(int index);
        xyString getXyString(int index);
        xyFloat getXyFloat(int index);
        xyInteger getXyInteger(int index);
        xyDouble getXyDouble(int index);
        xyLong getXyLong(int index);
        xyChar getXyChar(int index);
        xyBoolean getXyBoolean(int index);
        xyShort getXyShort(int index);
        xyByte getXyByte(int index);
        xyBinary getXyBinary(int index);

        string getString(int index);
        float getFloat(int index);
        int getInteger(int index);
        double getDouble(int index);
        long getLong(int index);
        char getChar(int index);
        bool getBoolean(int index);
        short getShort(int index);
        byte getByte(int index);
        byte[] getBinary(int index);

        /// <summary>
        /// set replaces the element at an index and returns an xyObject, while insert places one at
        /// an index and returns nothing.
        /// </summary>
        xyObject set(int index, xyObject o);
        void insert(int index, xyObject o);
    }
}
