using System;

namespace xyObjects
{
    // Base interface for all xyObjects.
    public interface xyObject
    {
        // Gets the bytes of the object and all of it's children (if any).
        byte[] getBytes();

        // Sets the bytes of the object and any children (if any).
        void setBytes(byte[] bytes);

        // Gets the bytes size of the object and all of it's children (if any).
        int getBinarySize();

        // Sets the parent object.
        void setParent(xyObject parent);
        // Gets the parent object.
        xyObject getParent();

        // Deep copies the object.
        xyObject deepCopy();

        /// <summary>
        /// For internal use only. Checks whether or not two objects (and any children) are equal.
        /// 
        /// This is also accessible through .Equals().
        /// </summary>
        /// <param name="o"> The xyObject to check eqaulity with.</param>
        /// <returns> If the given xyObject is equal this instance of xyObject.</returns>
        bool equals(xyObject o);
    }
}
