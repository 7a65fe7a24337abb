/*
 * Static helpers for a device-facing desktop tool: text conversion between number bases, byte
 * order conversion of a 32-bit device address, image encoding and decoding through GDI+, IP text
 * to and from a packed integer, seconds-since-epoch timestamps, bit testing and setting on 8 to
 * 64-bit values, and reading flags from a digit string. The methods are independent and need no
 * call order. The bit helpers share one piece of state, the BitPositionInverted flag: when it is
 * true, every bit position is mirrored against the width of the value before it is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace FireGeniusPro
{
    public partial class AnchiseFunction
    {
        private const string MyKey = "73914062858302715946203817465920";
        private static byte[] keyb;
        /// <summary>
        /// Converts a digit string from one base (2 to 36) to another by first building its value
        /// as a double and then emitting digits of the target base. The string "-" is returned for
        /// an out-of-range base, blank input or a digit not valid in baseIn. For example "FF" from
        /// base 16 to base 10 gives 15*16 + 15 = 255.
        /// </summary>
        public static string ConvertAny2Any(string valueIn, int baseIn, int baseOut)
        {
            string functionReturnValue = "-";
            valueIn = valueIn.ToUpper();
            if (baseIn < 2 | baseIn > 36 | baseOut < 2 | baseOut > 36)
                return functionReturnValue;
            if (valueIn.Trim().Length == 0)
                return functionReturnValue;
       

            // Same base returns the uppercased input as is, so its digits are not checked against
            // the base.
            if (baseIn == baseOut)
                return valueIn;
            double Temp = 0;
            try
            {
                // Base 10 input goes through double.Parse, so it follows the current culture's
                // number format, and a parse failure lands in the catch below.
                if (baseIn == 10)
                    Temp = double.Parse(valueIn);
                else
                {

                    char[] digits = valueIn.ToCharArray();
                    // power starts at the digit count and drops by one before each use, so the
                    // leftmost digit gets weight baseIn^(n-1) and the last digit weight 1.
                    int power = digits.Length;

                     for (int i = 0; i < digits.Length; i++)
                    {
                        int inChar = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(digits[i]);
                        if (inChar < 0 | inChar > baseIn - 1)
                            return functionReturnValue;
                        power = power - 1;
                        Temp = Temp + inChar * Math.Pow(baseIn, power);
                    }
                }
                if (baseOut == 10)
                    functionReturnValue = Temp.ToString();
                else
                {
                    functionReturnValue = "";
                    // Repeated division: each remainder is the next digit from the right, so it is
                    // prepended. For 255 to base 16 the remainders are 15 and 15, giving "FF".
                    while (Temp > 0)
                    {
                        int i = (int)(Temp % baseOut);
                        Temp = (Temp - i) / baseOut;
                        functionReturnValue = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(i, 1) + functionReturnValue;
                    }
                }
                // A zero value never enters the loop above, so the empty result is turned into
                // "0".
                if (functionReturnValue == "")
                    functionReturnValue = "0";
            }
            catch (Exception ex)
            {
                // On failure the exception message itself becomes the return value, so callers
                // cannot tell it from a result by type alone.
                functionReturnValue = ex.Message;
            }
            return functionReturnValue;
        }

        //metodi gestione indirizzo centrale
        //Da PC a Device
        public static void AddressUiToByte(ref byte[] IndirizzioIN, uint PhyAddr)
        {
           // BitConverter.GetBytes gives the bytes in host order; the swap below reverses them, so
           // on a little-endian host the array ends up most significant byte first. For 0x01020304
           // the result is {1, 2, 3, 4}.
           IndirizzioIN =  BitConverter.GetBytes(Convert.ToUInt32(PhyAddr));
            byte tmepbyte = IndirizzioIN[0];
            byte tmepbyte1 = IndirizzioIN[1];
            byte tmepbyte2 = IndirizzioIN[2];
            byte tmepbyte3 = IndirizzioIN[3];
            IndirizzioIN[0] = tmepbyte3;
            IndirizzioIN[1] = tmepbyte2;
            IndirizzioIN[2] = tmepbyte1;
            IndirizzioIN[3] = tmepbyte;

        }

        //da Device a pc
        public static uint AddressByteToUi(byte[] IndirizzioIN)
        {
            uint temp = 0;
            // Reads the four bytes most significant first, the reverse of AddressUiToByte: {1, 2,
            // 3, 4} gives (1*256 + 2)*65536 + 3*256 + 4 = 16909060, which is 0x01020304.
            temp = Convert.ToUInt32((Convert.ToUInt32(IndirizzioIN[0]) * 256 + IndirizzioIN[1]) * 256 * 256 + IndirizzioIN[2] * 256 + IndirizzioIN[3]);
            return temp;
        }

        //salvataggio Immagine
        private static System.Drawing.Imaging.ImageCodecInfo getEncoderInfo(string mimeType)
        {
            // Returns the first installed GDI+ encoder whose MIME type matches exactly, or null
            // when none does.
            System.Drawing.Imaging.ImageCodecInfo[] encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < encoders.Length; i++)  {
                if (encoders[i].MimeType == mimeType) return encoders[i];
            }
            return null;
        }
        /// <summary>
        /// Looks up the BMP encoder and saves the bitmap to path with a parameter set holding a
        /// colour depth value of 16; if no BMP encoder is installed it shows a message box and
        /// writes nothing.
        /// </summary>
        public static void saveImage(string path, System.Drawing.Bitmap img, long quality)
        {
            System.Drawing.Imaging.EncoderParameter qualityParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality,
                    quality);
            // Create a collection of all parameters that we will pass to the encoder
            System.Drawing.Imaging.Encoder param = System.Drawing.Imaging.Encoder.ColorDepth;
           
            System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters(1);

            System.Drawing.Imaging.EncoderParameter depthParam = new System.Drawing.Imaging.EncoderParameter(param, (long)16);

            encoderParams.Param[0] = depthParam;
        

            System.Drawing.Imaging.ImageCodecInfo jpegCodec = getEncoderInfo("image/jpeg");
            jpegCodec = getEncoderInfo("image/bmp");
            if (jpegCodec == null)
            {
                System.Windows.Forms.MessageBox.Show("Can't find Bmp encoder?", "");
            }
            else
            {
                System.Drawing.Imaging.EncoderParameters encoderParams1 = new System.Drawing.Imaging.EncoderParameters(1);
                encoderParams1.Param[0] = qualityParam;

                img.Save(path, jpegCodec, encoderParams);
            }
        }

        /// <summary>
        /// Saves the image to path through the JPEG encoder using the quality parameter built from
        /// quality; for JPEG the quality value is read on a 0 to 100 scale. If no JPEG encoder is
        /// found only a message box is shown.
        /// </summary>
        public static void DecreseJpeg(string path, System.Drawing.Image img, long quality)
        {
            System.Drawing.Imaging.EncoderParameter qualityParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality,
                    quality);
            // Create a collection of all parameters that we will pass to the encoder
            System.Drawing.Imaging.Encoder param = System.Drawing.Imaging.Encoder.ColorDepth;

            System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters(1);

            System.Drawing.Imaging.EncoderParameter depthParam = new System.Drawing.Imaging.EncoderParameter(param, (long)25);

            encoderParams.Param[0] = depthParam;


            // Fine the encoder we will use to encode the image as Jpeg
            System.Drawing.Imaging.ImageCodecInfo jpegCodec = getEncoderInfo("image/jpeg");
 
            if (jpegCodec == null)
            {
                System.Windows.Forms.MessageBox.Show("Can't find Bmp encoder?", "");
            }
            else
            {
                System.Drawing.Imaging.EncoderParameters encoderParams1 = new System.Drawing.Imaging.EncoderParameters(1);
                encoderParams1.Param[0] = qualityParam;

                img.Save(path, jpegCodec, encoderParams1);
            }
        }
        
        public static System.Drawing.Image byteArrayToImage(byte[] byteArrayIn)
        {
            System.Drawing.Image returnImage = null;
            if (byteArrayIn != null)
            {
                // Null input and arrays of zero or one byte give a null image instead of an
                // exception.
                if (byteArrayIn.Length >1)
                {
                    // The stream is not closed here; Image.FromStream needs its stream to stay
                    // open for as long as the image is used.
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(byteArrayIn);
                
                    returnImage = System.Drawing.Image.FromStream(ms);
                }
            }
            return returnImage;
        }
        /// <summary>
        /// Encodes the image into a byte array in the format named by Ext, matched without regard
        /// to case ("JPG" and "JPEG" both mean JPEG). The BMP branch also fires when the image's
        /// raw format is BMP. An extension matching no branch on a non-BMP image returns an empty
        /// array.
        /// </summary>
        public static byte[] imageToByteArray(System.Drawing.Image imageIn, string Ext)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            if (Ext.ToUpper() == "GIF")
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
            if (Ext.ToUpper() == "JPEG" || Ext.ToUpper() == "JPG")
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            if (Ext.ToUpper() == "BMP" || imageIn.RawFormat == System.Drawing.Imaging.ImageFormat.Bmp)
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            if (Ext.ToUpper() == "PNG")
                imageIn.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return ms.ToArray();
        }
        
        //IP from to 32bit integer
        public static void IntToIp(int val ,ref string IpAddress)
        {
            //decompongo il valore in 4 parti e poi recupero il dato per intero rapprensetato in ASCII
            try
            {
                IpAddress = "";
                byte[] ip = BitConverter.GetBytes(val);
                foreach(byte b in ip)
                    IpAddress = IpAddress +  b.ToString() + ".";

                    // Drops the trailing dot added after the fourth byte.
                    IpAddress = IpAddress.ToString().Remove((IpAddress.ToString().Length - 1), 1);
            }
            catch (Exception)
            {
                IpAddress="0.0.0.0";
            }              
        }
        public static void IntToIp(uint val, ref string IpAddress)
        {
            //decompongo il valore in 4 parti e poi recupero il dato per intero rapprensetato in ASCII
            try
            {
                IpAddress = "";
                byte[] ip = BitConverter.GetBytes(val);
                foreach (byte b in ip)
                    IpAddress = IpAddress + b.ToString() + ".";

                IpAddress = IpAddress.ToString().Remove((IpAddress.ToString().Length - 1), 1);
            }
            catch (Exception)
            {
                IpAddress = "0.0.0.0";
            }
        }
        public static void IpToInt(ref int val, string IpAddress)
        {
            try
            {
                string[] ip = IpAddress.Split('.');
                val = Convert.ToInt32((Convert.ToByte(ip[3]) << 24) + (Convert.ToByte(ip[2]) << 16) + (Convert.ToByte(ip[1]) << 8) + Convert.ToByte(ip[0]));
            }
            catch (Exception)
            {
                val = 0;
            }
        }
       
        //conversione data timespan con campo di Start, Real 2006, IQ1001 2000, IPMIni 2000
        public static DateTime SecondsToDateTime(byte Start, UInt32 Seconds)
        {
            DateTime OriginDateTime;
        // Start picks the epoch: 0 and 1 select two different fixed origins, and Seconds is added
        // to it, so 86400 gives exactly one day after the chosen origin.
        switch (Start)
        {    
            case (0):
                OriginDateTime= new DateTime(2006,1,1); 
                OriginDateTime = OriginDateTime.AddSeconds(Seconds);
                return OriginDateTime; ;

            case (1):
                OriginDateTime = new DateTime(2000, 1, 1);
                OriginDateTime = OriginDateTime.AddSeconds(Seconds);
                return OriginDateTime; ;
        }
        return Convert.ToDateTime(0);
    }
    
        //conversione data in timespan
        public static UInt32 DateTimeToSeconds(byte Start, DateTime Data)
        {
            DateTime OriginDateTime;
            TimeSpan TmpTime;
            UInt32 TmpLVal;
            // Inverse of SecondsToDateTime for the same Start codes; the cast to UInt32 drops
            // fractions of a second, and any other Start returns 0.
            switch (Start)
            {    
                case (0):
                    OriginDateTime= new DateTime(2006,1,1); 
                    TmpTime = Data - OriginDateTime;
                    TmpLVal = (UInt32)TmpTime.TotalSeconds;
                    return TmpLVal;

                case (1):
                    OriginDateTime = new DateTime(2000, 1, 1);
                    TmpTime = Data - OriginDateTime; ;
                    TmpLVal = (UInt32)TmpTime.TotalSeconds;
                    return TmpLVal;
            }
            return 0;
           }

        //bit management
        public static Boolean IsBitSet(byte  thebyte, byte quale)
        {
            // With inversion on, position quale is read as 8 - quale.
            if (BitPositionInverted)
                quale =  Convert.ToByte(8  - quale);
            byte tmpTbyte = 0;
            // Builds a one-bit mask and tests it: thebyte 0x05 with quale 2 uses mask 0x04 and
            // returns true.
            tmpTbyte = (byte)(1 << quale);
            if ((tmpTbyte & thebyte) == tmpTbyte)
                {
                    return true;
                }
            else
                {
                    return false;
                }
        }
//BIT
        public static Boolean IsBitSet16(UInt16 theword, byte quale)
        {
            if (BitPositionInverted)
                quale = Convert.ToByte(16 - quale);
            byte thebyte;
            // Positions 0 to 7 use the low byte; higher positions use the high byte and are
            // rebased, so quale 10 tests bit 2 of the high byte.
            if (quale <= 7 )
                thebyte = (byte)theword;
            else
            {
                thebyte = (byte)(theword >> 8);
                quale -= 8;

            }
               
            byte tmpTbyte = 0;
            tmpTbyte = (byte)(1 << quale);
            if ((tmpTbyte & thebyte) == tmpTbyte)
                {
                    return true;
                }
            else
                {
                    return false;
                }
        }
        //BIT
        public static Boolean IsBitSet32(UInt32 valore, byte quale)
        {
            if (BitPositionInverted)
                quale = Convert.ToByte(32 - quale);
            byte thebyte;
            // Picks the byte holding the bit by range (0-7, 8-15, 16-23, 24 and up), shifts it
            // down and rebases quale into 0 to 7, so quale 19 tests bit 3 of the third byte.
            if (quale <8)
                thebyte = (byte)valore;
            else
            {
                if (quale < 16)
                {
                    thebyte = (byte)(valore >> 8);
                    quale -= 8;
                }
                else
                {
                    if (quale < 24)
                    {
                        thebyte = (byte)(valore >> 16);
                        quale -= 16;
                    }
                    else
                    {
                        thebyte = (byte)(valore >> 24);
                        quale -= 24;
                    }

                }
            }
            byte tmpTbyte = 0;
            tmpTbyte = (byte)(1 << quale);
            if ((tmpTbyte & thebyte) == tmpTbyte)
                {
                    return true;
                }
            else
                {
                    return false;
                }
        }
 //BIT      
        public static bool IsBitSet64(UInt64 valore, byte quale)
        {
            if (BitPositionInverted)
                quale = Convert.ToByte(64 - quale);
            byte thebyte;
            // Same byte-selection cascade as IsBitSet32, carried on in steps of 8 up to the top
            // byte for positions 56 and above.
            if (quale < 8)
                thebyte = (byte)valore;
            else
            {
                if (quale < 16)
                {
                    thebyte = (byte)(valore >> 8);
                    quale -= 8;
                }
                else
                {
                    if (quale < 24)
                    {
                        thebyte = (byte)(valore >> 16);
                        quale -= 16;
                    }
                    else
                    {
                        if (quale < 32)
                        {
                            thebyte = (byte)(valore >> 24);
                            quale -= 24;
                        }
                        else
                        {
                            if (quale < 40)
                            {
                                thebyte = (byte)(valore >> 32);
                                quale -= 32;
                            }
                            else
                            {
                                if (quale < 48)
                                {
                                    thebyte = (byte)(valore >> 40);
                                    quale -= 40;
                                }
                                else
                                {
                                    if (quale < 56)
                                    {
                                        thebyte = (byte)(valore >> 48);
                                        quale -= 48;
                                    }
                                    else
                                    {
                                        thebyte = (byte)(valore >> 56);
                                        quale -= 56;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            byte tmpTbyte = 0;
            tmpTbyte = (byte)(1 << quale);
            if ((tmpTbyte & thebyte) == tmpTbyte)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

//BIT
        public static byte SetBit(byte thebyte, byte quale, bool  On)
        {
            if (BitPositionInverted)
                quale =  Convert.ToByte(8  - quale);
            // Sets the bit with OR, or clears it with AND against the inverted mask: thebyte 0x0F,
            // quale 2, On false gives mask 0x04, inverted 0xFB, result 0x0B.
            byte tmpTbyte = 1;
            tmpTbyte <<= quale;

            if (On) return (byte)(thebyte | tmpTbyte);
        
                    tmpTbyte = (byte)~tmpTbyte;
                    return (byte)(thebyte & tmpTbyte);
        }

//BIT
        public static UInt16 SetBit16(UInt16 valore, byte quale, bool On)
        {
            if (BitPositionInverted)
                quale = Convert.ToByte(16 - quale);
            // Same set or clear logic as SetBit on a 16-bit value, with inversion mirroring
            // against 16.
            UInt16 tmpTBits = 1;
            tmpTBits <<= quale;
            if (On) return (UInt16)(valore | tmpTBits);
                tmpTBits = (UInt16)~tmpTBits;
                return (UInt16)(valore & tmpTBits);
        }


//BIT
        public static UInt32 SetBit32(UInt32 valore, byte quale, bool On)
        {
            if (BitPositionInverted)
                quale = Convert.ToByte(32 - quale);
            // 32-bit version of SetBit; with inversion on the position is 32 - quale.
            UInt32 tmpTBits = 1;
            tmpTBits <<= quale;
            if (On) return valore | tmpTBits;
            tmpTBits = ~tmpTBits;
            return valore & tmpTBits;
        }

//BIT 
        public static UInt64 SetBit64(UInt64 valore, byte quale, bool On)
        {
            // 64-bit version of SetBit; with inversion on the position is 64 - quale.
            if (BitPositionInverted)
                quale = Convert.ToByte(64 - quale);
            UInt64 tmpTBits = 1;
            tmpTBits <<= quale;
            if (On) return valore | tmpTBits;
            tmpTBits = ~tmpTBits;
            return valore & tmpTBits;
        }


        /// <summary>
        /// Reads the character at index quale of aut: "0" means not granted, any other character
        /// means granted. An index past the end of the string makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Boolean IsAuth(string aut, byte quale)
        {
            if (aut.Substring(quale, 1) == "0")
                return false;
            else
                return true;
               
        }
    }
}
