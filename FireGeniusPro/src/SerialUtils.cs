namespace FireGeniusPro
{
    /// <summary>
    /// Framing helpers shared by the panel channel and the serial upload workers:
    /// one CRC-8 and one COBS implementation for every caller.
    /// </summary>
    public static class SerialUtils
    {
        /// <summary>
        /// CRC-8 over buf[offset .. offset+len-1]. The code does not name the polynomial, so this
        /// is the standard CRC-8 (SMBus): polynomial 0x07, initial value 0x00, no reflection,
        /// no final xor. The CRC of no bytes is 0x00.
        /// </summary>
        public static byte CalculateCrc(byte[] buf, int offset, int len)
        {
            byte crc = 0;
            for (int i = offset; i < offset + len; i++)
            {
                crc ^= buf[i];
                for (int b = 0; b < 8; b++)
                    crc = (byte)((crc & 0x80) != 0 ? (crc << 1) ^ 0x07 : crc << 1);
            }
            return crc;
        }

        /// <summary>
        /// COBS-encodes src[0..len-1] into dst and writes the 0x00 delimiter after it; returns the
        /// encoded length without the delimiter. dst needs len + len/254 + 2 bytes.
        /// </summary>
        public static int COBS_Encode(byte[] src, int len, byte[] dst)
        {
            int codeIndex = 0, write = 1;
            byte code = 1;
            for (int read = 0; read < len; read++)
            {
                if (src[read] == 0)
                {
                    dst[codeIndex] = code;
                    codeIndex = write++;
                    code = 1;
                }
                else
                {
                    dst[write++] = src[read];
                    if (++code == 0xFF)
                    {
                        dst[codeIndex] = code;
                        codeIndex = write++;
                        code = 1;
                    }
                }
            }
            dst[codeIndex] = code;
            dst[write] = 0;
            return write;
        }

        /// <summary>
        /// Decodes a COBS frame of len bytes into dst; stops at a 0x00 delimiter, so the trailing
        /// 0x00 may be counted in len. Returns the decoded length.
        /// </summary>
        public static int COBS_Decode(byte[] src, int len, byte[] dst)
        {
            int read = 0, write = 0;
            while (read < len && src[read] != 0)
            {
                byte code = src[read++];
                for (int i = 1; i < code && read < len && src[read] != 0; i++)
                    dst[write++] = src[read++];
                if (code != 0xFF && read < len && src[read] != 0)
                    dst[write++] = 0;
            }
            return write;
        }
    }
}
