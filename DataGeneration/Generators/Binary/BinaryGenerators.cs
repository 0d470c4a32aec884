/*
 * Two generators of byte arrays. BinaryGenerator fills an array of random length with random
 * bytes, and ImageGenerator draws a bitmap of random size with 3 to 8 colored ellipses or
 * rectangles on a random background, then returns it encoded. Both keep their own typed options,
 * fall back to default options when given another options type, and take all randomness from the
 * base class's Random.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Random bytes, each value of a random size within the options' range.
    /// </summary>
    [DgOptionsType(typeof(BinaryGeneratorOptions))]
    public class BinaryGenerator : DataGenerator<byte[]>
    {
        private readonly BinaryGeneratorOptions binaryOptions;

        public BinaryGenerator(IGeneratorOptions options)
            : base(options)
        {
            binaryOptions = options as BinaryGeneratorOptions ?? new BinaryGeneratorOptions();
        }

        protected override byte[] GenerateNextRandom(IDgContext context)
        {
            // The maximum is capped by MaxAllowedLength and kept at 0 or more, and the minimum is
            // kept within 0 to max, so Random.Next always gets a valid range. For example,
            // MinLength 10, MaxLength 5 and MaxAllowedLength 100 give max 5 and min 5, so every
            // value is 5 bytes long. The +1 makes max inclusive.
            int max = Math.Max(0, Math.Min(binaryOptions.MaxLength, binaryOptions.MaxAllowedLength));
            int min = Math.Max(0, Math.Min(binaryOptions.MinLength, max));
            var bytes = new byte[Random.Next(min, max + 1)];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)Random.Next(0, 256);
            return bytes;
        }
    }

    /// <summary>
    /// Image files: a picture of random colored shapes of a random size within the options'
    /// range, encoded in the options' format.
    /// </summary>
    [DgOptionsType(typeof(ImageGeneratorOptions))]
    [DgInfo(Name = "Image", Description = "Image files of random shapes and colors.")]
    [DgGeneratedType("BLOB")]
    [DgGeneratedType("LONG RAW")]
    public class ImageGenerator : DataGenerator<byte[]>
    {
        private readonly ImageGeneratorOptions imageOptions;

        public ImageGenerator(IGeneratorOptions options)
            : base(options)
        {
            imageOptions = options as ImageGeneratorOptions ?? new ImageGeneratorOptions();
        }

        protected override byte[] GenerateNextRandom(IDgContext context)
        {
            // Taking Max with MinWidth keeps the upper bound from falling below the lower one when
            // MaxWidth is smaller, and the +1 makes MaxWidth itself reachable.
            int width = Random.Next(imageOptions.MinWidth, Math.Max(imageOptions.MinWidth, imageOptions.MaxWidth) + 1);
            int height = Random.Next(imageOptions.MinHeight, Math.Max(imageOptions.MinHeight, imageOptions.MaxHeight) + 1);
            // The Math.Max calls keep the bitmap at least 1 by 1 even when the drawn width or
            // height is 0.
            using (var bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(NextColor());
                    int shapes = Random.Next(3, 9);
                    for (int i = 0; i < shapes; i++)
                    {
                        // Shapes may start up to a quarter of the image before the left or top
                        // edge and may run past the far edge. With width 100, x lies in -25..99
                        // and the shape width in 1..51.
                        var rect = new Rectangle(Random.Next(-width / 4, width), Random.Next(-height / 4, height),
                            Random.Next(1, width / 2 + 2), Random.Next(1, height / 2 + 2));
                        using (var brush = new SolidBrush(NextColor()))
                        {
                            if (Random.Next(0, 2) == 0)
                                g.FillEllipse(brush, rect);
                            else
                                g.FillRectangle(brush, rect);
                        }
                    }
                }
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, GetFormat(imageOptions.Format));
                    // ToArray copies the encoded bytes out before the stream is disposed.
                    return stream.ToArray();
                }
            }
        }

        private Color NextColor()
        {
            return Color.FromArgb(Random.Next(0, 256), Random.Next(0, 256), Random.Next(0, 256));
        }

        /// <summary>
        /// Any format other than Jpeg, Bmp or Gif, Png included, is encoded as PNG.
        /// </summary>
        private static ImageFormat GetFormat(ImageFileFormat format)
        {
            switch (format)
            {
                case ImageFileFormat.Jpeg:
                    return ImageFormat.Jpeg;
                case ImageFileFormat.Bmp:
                    return ImageFormat.Bmp;
                case ImageFileFormat.Gif:
                    return ImageFormat.Gif;
                default:
                    return ImageFormat.Png;
            }
        }
    }
}
