using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Barcodes
{
	/// <summary>
	/// Image output that the three parts share (this file is compiled into each): units, the
	/// format a file name asks for, and saving with JPEG quality and the bitmap's resolution.
	/// </summary>
	internal static class ImageFile
	{
		/// <summary>
		/// The longest side, in pixels, of a picture that a generator handler draws for a request;
		/// a larger one is refused, so that no request can claim unbounded memory (4096 × 4096
		/// pixels take 64 MB).
		/// </summary>
		internal const int MaxPictureSide = 4096;

		/// <summary>
		/// A size in unit (mils, inches, millimetres or pixels, in the order of each part's
		/// Dimensions) as pixels at res dots per inch.
		/// </summary>
		internal static double ToPixels(double value, int unit, double res, double mmPerInch)
		{
			switch (unit)
			{
				case 0: return value * res / 1000;
				case 1: return value * res;
				case 2: return value * res / mmPerInch;
				default: return value;
			}
		}

		/// <summary>The format the file name's extension names, or null.</summary>
		internal static ImageFormat FormatOf(string fileName)
		{
			switch (Path.GetExtension(fileName ?? "").ToLowerInvariant())
			{
				case ".bmp": return ImageFormat.Bmp;
				case ".gif": return ImageFormat.Gif;
				case ".jpg": case ".jpeg": return ImageFormat.Jpeg;
				case ".png": return ImageFormat.Png;
				case ".tif": case ".tiff": return ImageFormat.Tiff;
				default: return null;
			}
		}

		/// <summary>
		/// Writes bitmap to stream in fmt, JPEG at quality. BMP, PNG and JPEG files carry the
		/// bitmap's resolution where it has one, which libgdiplus leaves out.
		/// </summary>
		internal static void Save(Bitmap bitmap, Stream stream, ImageFormat fmt, int quality)
		{
			using (MemoryStream buffer = new MemoryStream())
			{
				ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == fmt.Guid);
				EncoderParameters parameters = new EncoderParameters(1);
				parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
				if (codec != null && fmt.Guid == ImageFormat.Jpeg.Guid)
					bitmap.Save(buffer, codec, parameters);
				else
					bitmap.Save(buffer, fmt);
				byte[] data = buffer.ToArray();
				int dpi = (int)Math.Round(bitmap.HorizontalResolution);
				int ppm = (int)Math.Round(bitmap.HorizontalResolution / 0.0254);
				if (dpi > 0 && fmt.Guid == ImageFormat.Bmp.Guid)
				{
					BitConverter.GetBytes(ppm).CopyTo(data, 38);
					BitConverter.GetBytes(ppm).CopyTo(data, 42);
				}
				else if (dpi > 0 && fmt.Guid == ImageFormat.Jpeg.Guid && data.Length > 18 && data[6] == 'J' && data[9] == 'F')
				{
					// JFIF density in dots per inch
					data[13] = 1;
					data[14] = data[16] = (byte)(dpi >> 8);
					data[15] = data[17] = (byte)dpi;
				}
				else if (dpi > 0 && fmt.Guid == ImageFormat.Png.Guid)
				{
					// a pHYs chunk, in pixels per metre, after the IHDR chunk
					byte[] chunk = new byte[21];
					chunk[3] = 9;
					System.Text.Encoding.ASCII.GetBytes("pHYs").CopyTo(chunk, 4);
					for (int i = 0; i < 4; i++)
						chunk[8 + i] = chunk[12 + i] = (byte)(ppm >> (24 - 8 * i));
					chunk[16] = 1;
					uint crc = 0xFFFFFFFF;
					for (int i = 4; i < 17; i++)
					{
						crc ^= chunk[i];
						for (int k = 0; k < 8; k++)
							crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
					}
					for (int i = 0; i < 4; i++)
						chunk[17 + i] = (byte)(~crc >> (24 - 8 * i));
					stream.Write(data, 0, 33);
					stream.Write(chunk, 0, chunk.Length);
					stream.Write(data, 33, data.Length - 33);
					return;
				}
				stream.Write(data, 0, data.Length);
			}
		}
	}
}
