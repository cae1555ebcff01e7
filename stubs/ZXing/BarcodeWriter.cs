// Stand-in for ZXing.Net's Unity flavour: the non-generic BarcodeWriter whose Write gives Color32
// pixels. The encoding is the real ZXing.Net package's; only the Color32 renderer is written here.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter() { Renderer = new Color32Renderer(); }
    }

    /// <summary>One black or white pixel per module, rows bottom-up as a Unity texture wants them.</summary>
    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var black = new Color32(0, 0, 0, 255);
            var white = new Color32(255, 255, 255, 255);
            var pixels = new Color32[matrix.Width * matrix.Height];
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    pixels[matrix.Width * y + x] = matrix[x, matrix.Height - 1 - y] ? black : white;
            return pixels;
        }
    }
}
