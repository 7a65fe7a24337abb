using FireGeniusPro;
using Xunit;

public class SerialUtilsTests
{
    [Fact]
    public void Crc8UsesPolynomial07()
    {
        // The standard check value of CRC-8 (poly 0x07, init 0) over "123456789" is 0xF4.
        byte[] data = System.Text.Encoding.ASCII.GetBytes("x123456789");
        Assert.Equal(0xF4, SerialUtils.CalculateCrc(data, 1, 9));
        Assert.Equal(0x00, SerialUtils.CalculateCrc(data, 0, 0));
    }

    [Fact]
    public void CobsRoundTripEndsWithDelimiter()
    {
        byte[] src = new byte[600];
        for (int i = 0; i < src.Length; i++) src[i] = (byte)(i % 7 == 0 ? 0 : i);
        byte[] enc = new byte[src.Length + src.Length / 254 + 2];
        int n = SerialUtils.COBS_Encode(src, src.Length, enc);
        Assert.Equal(0, enc[n]);
        Assert.Equal(-1, System.Array.IndexOf(enc, (byte)0, 0, n));
        byte[] dec = new byte[src.Length];
        Assert.Equal(src.Length, SerialUtils.COBS_Decode(enc, n + 1, dec));
        Assert.Equal(src, dec);
    }
}
