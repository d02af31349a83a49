/*
 * Append-only buffers of floats and 16-bit indices that are refilled rather than reallocated.
 * clear only resets the count, and the push methods write at the count and advance it. The size
 * properties give that count, or the full capacity, in bytes.
 */
using System;

namespace Engine
{
    /// <summary>
    /// Fixed-capacity float array filled each frame; sizes are in bytes for GL buffer calls.
    /// </summary>
    public class vec_f32
    {
        public float[] m_array;
        public int length;

        /// <summary>
        /// Example: six floats give 24 bytes.
        /// </summary>
        public IntPtr bufferSize { get { return (IntPtr)(length * sizeof(float)); } }
        public IntPtr maxBufferSize { get { return (IntPtr)(m_array.Length * sizeof(float)); } }

        public vec_f32(int capacity)
        {
            m_array = new float[capacity];
            length = 0;
        }

        public void clear()
        {
            // Old values stay in the array until the next pushes overwrite them.
            length = 0;
        }

        public void push2(float a, float b)
        {
            // Capacity must cover every push between clears; past the end, the array index throws
            // IndexOutOfRangeException.
            m_array[length++] = a;
            m_array[length++] = b;
        }

        public void push3(float a, float b, float c)
        {
            push2(a, b);
            m_array[length++] = c;
        }

        public void push4(float a, float b, float c, float d)
        {
            push2(a, b);
            push2(c, d);
        }
    } // vec_f32

    /// <summary>
    /// Fixed-capacity index array, as vec_f32.
    /// </summary>
    public class vec_u16
    {
        public ushort[] m_array;
        public int length;

        /// <summary>
        /// Two bytes per index, so indices reach vertices 0 to 65535.
        /// </summary>
        public IntPtr bufferSize { get { return (IntPtr)(length * sizeof(ushort)); } }
        public IntPtr maxBufferSize { get { return (IntPtr)(m_array.Length * sizeof(ushort)); } }

        public vec_u16(int capacity)
        {
            m_array = new ushort[capacity];
            length = 0;
        }

        public void clear()
        {
            length = 0;
        }

        public void push(ushort i)
        {
            m_array[length++] = i;
        }
    } // vec_u16
} // namespace
