// Stand-in for BitPackerTools' PackedBitWriter (outside code no registry serves): packs each value into the
// given number of bits, most significant bit first; floats as their 32 IEEE bits, strings as a 16-bit UTF-8
// byte count and the bytes (null as empty), bools as one bit.
using System;
using System.Collections.Generic;
using System.Text;

namespace BitPackerTools
{
    public class PackedBitWriter
    {
        private readonly List<byte> bytes = new List<byte>();
        private int bitCount;

        public void Write(int bits, uint value)
        {
            for (int i = bits - 1; i >= 0; i--)
            {
                if (bitCount % 8 == 0) bytes.Add(0);
                if ((value >> i & 1) != 0) bytes[bytes.Count - 1] |= (byte)(0x80 >> bitCount % 8);
                bitCount++;
            }
        }

        public void Write(int bits, ushort value)
        {
            Write(bits, (uint)value);
        }

        public void WriteSigned(int bits, int value)
        {
            Write(bits, (uint)value);
        }

        public void Write(bool value)
        {
            Write(1, value ? 1u : 0u);
        }

        public void Write(float value)
        {
            Write(32, (uint)BitConverter.SingleToInt32Bits(value));
        }

        public void Write(string value)
        {
            byte[] text = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Write(16, (uint)text.Length);
            foreach (byte b in text) Write(8, (uint)b);
        }

        // The bytes so far, the last one padded with zero bits; writing may go on.
        public byte[] ToArray()
        {
            return bytes.ToArray();
        }
    }
}
