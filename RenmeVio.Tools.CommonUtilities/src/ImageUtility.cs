/*
 * Converts images between WPF BitmapSource objects, encoded byte arrays and GDI+ bitmaps. Files
 * are decoded at a requested size and then passed through a PNG encode and decode round trip.
 * BitmapSourceToByteJP writes 32-bit images as PNG and all others as JPEG, and
 * BitmapSourceFromByteJP reads either format back by checking the first three bytes. Each decode
 * uses BitmapCacheOption.OnLoad, so the returned frames keep their pixels after the memory stream
 * that fed them is disposed.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Media.Imaging;

namespace RenmeVio.Tools.CommonUtilities
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Media.Imaging;
    using System.IO;

   public static class ImageUtility
    {
       /// <summary>
       /// Both decode dimensions are set, so the image is scaled to aWidth by aHeight; a value of 0
       /// leaves that dimension to the decoder.
       /// </summary>
       public  static BitmapSource CreateBitmapSourceFromFile(string aFileName, int aWidth, int aHeight)
       {
            BitmapImage myBitmapImage = new BitmapImage();
            myBitmapImage.BeginInit();
            myBitmapImage.UriSource = new Uri(aFileName, UriKind.RelativeOrAbsolute);
            myBitmapImage.DecodePixelWidth = aWidth;
            myBitmapImage.DecodePixelHeight = aHeight;
            myBitmapImage.EndInit();
            
            //when render bitmap loaded from uri is on the screen for the first time 
            //it has odd characteristic, namely it will be blurry
            //The work arround for this - convert it to PNG and decode again.
            using (MemoryStream myStream = new MemoryStream())
            {
                PngBitmapEncoder myEncoder = new PngBitmapEncoder();
                myEncoder.Frames.Add(BitmapFrame.Create(myBitmapImage));
                myEncoder.Save(myStream);
                myStream.Seek(0, SeekOrigin.Begin);
                // OnLoad decodes all pixels immediately, which is needed because the stream is
                // disposed at the end of the using block.
                PngBitmapDecoder myDecoder = new PngBitmapDecoder(myStream, BitmapCreateOptions.PreservePixelFormat,  BitmapCacheOption.OnLoad);
                if (myDecoder.Frames.Count > 0)
                    return myDecoder.Frames[0];
            }

            // Reached only when the PNG decoder yields no frames; the original image, without the
            // round trip, is returned.
            return myBitmapImage;
           
       }
        public static byte[] BitmapSourceToByteJP(BitmapSource aBitmapSource)
        {
            byte[] myResult = null;
            // Images with 32 bits per pixel are written as PNG, which can hold an alpha channel.
            // Every other format is written as JPEG at quality 95, and BitmapSourceFromByteJP
            // tells the two apart by their leading bytes.
            if (aBitmapSource.Format.BitsPerPixel == 32)
            {           
                using(MemoryStream  myMemoryStream = new MemoryStream())
                {
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(aBitmapSource));
                    encoder.Save(myMemoryStream);
                    // The stream is rewound and copied into an array of exactly its length.
                    myResult = new byte[myMemoryStream.Length];
                    myMemoryStream.Seek(0, SeekOrigin.Begin);
                    myMemoryStream.Read(myResult, 0, (int)myMemoryStream.Length);
                }
            }
            else
            {
                using(MemoryStream myStream = new MemoryStream())
                {
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.QualityLevel = 95;
                    encoder.Frames.Add(BitmapFrame.Create(aBitmapSource));
                    encoder.Save(myStream);
                    myResult = new byte[myStream.Length];
                    myStream.Seek(0, SeekOrigin.Begin);
                    myStream.Read(myResult, 0, (int)myStream.Length);
                }
            }
          return myResult;
        }

        /// <summary>
        /// Returns null for null input, for data whose first three bytes match neither of the
        /// checked headers, and when the chosen decoder yields no frames.
        /// </summary>
        public static BitmapSource BitmapSourceFromByteJP(byte[] aData)
        {
            if (aData == null)
                return null;
            // These three leading bytes select the JPEG decoder; the test below selects the PNG
            // decoder.
            if (aData[0] == 0xff && aData[1] == 0xd8 && aData[2] == 0xff)
            {
                using (MemoryStream myStream = new MemoryStream(aData))
                {
                    myStream.Seek(0, SeekOrigin.Begin);
                    JpegBitmapDecoder myDecoder = new JpegBitmapDecoder(myStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    if (myDecoder.Frames.Count > 0)
                    {
                        return myDecoder.Frames[0];
                    }
                }
            }
            else if (aData[0] == 137 && aData[1] == 80 && aData[2] == 78)
            {
                using (MemoryStream myStream = new MemoryStream(aData))
                {
                    myStream.Seek(0, SeekOrigin.Begin);
                    PngBitmapDecoder myDecoder = new PngBitmapDecoder(myStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    if (myDecoder.Frames.Count > 0)
                    {
                        return myDecoder.Frames[0];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Bridges GDI+ to WPF by saving the bitmap as PNG in memory and decoding it again; null
        /// input gives null output.
        /// </summary>
        public static BitmapSource ConvertGDIBitmapToWPFBitmapSourceUsingPNG(System.Drawing.Bitmap bmp)
        {
            if (bmp == null)
                return null;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                bmp.Save(memoryStream, ImageFormat.Png);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                // OnLoad keeps the frame valid after the using block disposes the stream.
                PngBitmapDecoder myDecoder = new PngBitmapDecoder(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                
                if (myDecoder.Frames.Count > 0)
                    return myDecoder.Frames[0];
                return null;
            }
        }
    }
}
