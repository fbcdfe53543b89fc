// Stand-in for BitPackerTools' PackedBitReader (outside code no registry serves): reads back what
// PackedBitWriter packed; past the end of the data a TryRead gives false and the default value.
using System;
using System.Text;

namespace BitPackerTools
{
    public class PackedBitReader
    {
        private readonly byte[] data;
        private int bitPosition;

        public PackedBitReader(byte[] data)
        {
            this.data = data;
        }

        public bool TryRead(int bits, out uint value)
        {
            value = 0;
            if (bitPosition + bits > data.Length * 8) return false;
            for (int i = 0; i < bits; i++, bitPosition++)
            {
                value = value << 1 | (uint)(data[bitPosition / 8] >> 7 - bitPosition % 8 & 1);
            }
            return true;
        }

        public bool TryRead(int bits, out ushort value)
        {
            bool read = TryRead(bits, out uint wide);
            value = (ushort)wide;
            return read;
        }

        // Two's complement in the given number of bits.
        public bool TryReadSigned(int bits, out int value)
        {
            bool read = TryRead(bits, out uint raw);
            value = bits < 32 ? (int)(raw << 32 - bits) >> 32 - bits : (int)raw;
            return read;
        }

        public bool TryRead(out bool value)
        {
            bool read = TryRead(1, out uint bit);
            value = bit != 0;
            return read;
        }

        public bool TryRead(out float value)
        {
            bool read = TryRead(32, out uint raw);
            value = BitConverter.Int32BitsToSingle((int)raw);
            return read;
        }

        public bool TryRead(out string value)
        {
            value = null;
            if (!TryRead(16, out uint length) || bitPosition + length * 8 > data.Length * 8) return false;
            byte[] text = new byte[length];
            for (int i = 0; i < length; i++)
            {
                TryRead(8, out uint b);
                text[i] = (byte)b;
            }
            value = Encoding.UTF8.GetString(text);
            return true;
        }
    }
}
