using System;

namespace System.Collections.Concurrent
{
    internal static class ArrayT<T>
    {
        public static void Copy(T[] sourceArray, int sourceIndex, T[] destinationArray, int destinationIndex, int length)
        {
#if PCL
            Array.Copy(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
#else
            Array.Copy(sourceArray, sourceIndex, destinationArray, destinationIndex, length);
#endif
        }

        public static T[] Resize(T[] src, int newLength, int copyCount)
        {
            T[] newArray = new T[newLength];
            Copy(src, 0, newArray, 0, copyCount);
            return newArray;
        }

        public static void Clear(T[] array, int index, int length)
        {
            if (array == null)
                throw new ArgumentNullException("array");

            if (index < 0 || index > array.Length || length < 0 || length > array.Length)
                throw new IndexOutOfRangeException();

            if (length > array.Length - index)
                throw new IndexOutOfRangeException();

            T defaultValue = default(T);

            while (length-- != 0)
                array[index++] = defaultValue;
        }
    }
}
