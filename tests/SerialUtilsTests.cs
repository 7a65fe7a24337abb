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
}
