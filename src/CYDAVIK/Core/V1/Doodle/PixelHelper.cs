using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
	public class PixelHelper 
	{
		public PixelHelper ()
		{
		}

		/// <summary>
		/// Merges the pixel32.
		/// </summary>
		/// <returns>Le calcul des pixel des deux image donnees en parametres</returns>
		/// <param name="basePixels">Base pixels.</param>
		/// <param name="compositePixels">Composite pixels.</param>
		public static Color32[] MergePixel32(Color32[] basePixels, Color32[] compositePixels)
		{
			// merged is the same array as basePixels, so the base is overwritten in place and also
			// returned.
			Color32[] merged = basePixels;

			for(int i=0; i < merged.Length; ++i)
			{
				// Composite alpha is the weight: 255 replaces the base pixel, 0 keeps it, and 128
				// lands about halfway.
				merged[i] = Color32.Lerp(basePixels[i], compositePixels[i], compositePixels[i].a / 255f);
			}

			return merged;
		}

		/// <summary>
		/// Merges the pixels of the two images based on their alpha value.
		/// </summary>
		/// <param name="baseImage">Base image.</param>
		/// <param name="compositeImage">Composite image.</param>
		/// <param name="w">The width.</param>
		/// <param name="h">The height.</param>
		public static void MergePixel(ref Color[] baseImage, Color[] compositeImage, int w, int h)
		{
			for(int i=0; i<h; ++i)
			{
				for(int j=0; j<w; ++j)
				{
					Color c = GetColor( compositeImage, j, i, w, h);
					Color d = GetColor( baseImage, j, i, w, h);

					float da = c.a;

					Color merged = Color.Lerp(d, c, da);

					SetColor(ref baseImage, j, i, w, h, merged);
				}
			}
		}

		/// <summary>
		/// Flips the right.
		/// </summary>
		/// <returns>The right.</returns>
		/// <param name="pix">Image.</param>
		/// <param name="w">The width.</param>
		/// <param name="h">The height of the image.</param>
		public static Color[] FlipRight(Color[] pix, int w, int h)
		{
			// Pixel (j,i) of a w×h image goes to (i, w-1-j) of an image h wide and w tall, so the
			// result's dimensions are swapped. For w=3 and h=2, pixel (0,0) lands at index 4.
			Color[] result = new Color[ pix.Length ];
			Color c;

			for (int i = 0; i < h; ++i) {
				for (int j = 0; j < w; ++j)
				{
					c = GetColor(pix, j, i, w, h);
					SetColor(ref result, i, w-1-j, h, w, c);
				}
			}

			return result;
		}

		/// <summary>
		/// Flips the image vertically.
		/// </summary>
		/// <returns>The vertically.</returns>
		/// <param name="pix">Image.</param>
		/// <param name="w">The width.</param>
		/// <param name="h">The height of the image.</param>
		public static Color[] FlipVertically(Color[] pix, int w, int h)
		{
			Color[] result = new Color[pix.Length];

			// i advances inside the inner loop, copying one whole row at a time. Source row r goes
			// to row h-1-r, so pix.Length must be a multiple of w.
			for(int i=0; i < pix.Length; )
			{
				int y = i/w;

				int ny = h - y;
				int t = (ny-1)*w;

				for(int j = t ; j < t + w; ++j)
				{
					result[j] = pix[i];
					++i;
				}
			}

			return result;
		}

		public static Color GetColor( Color[] pix, int x, int y , int w, int h)
		{
			return pix[ (y * w) + x];
		}

		/// <summary>
		/// Takes Color32, so a Color passed in is clamped to 0..1 and rounded to steps of 1/255.
		/// </summary>
		public static void SetColor(ref Color[] pix, int x, int y, int w, int h, Color32 c)
		{
			pix[ (y*w) + x ] = c;
		}
		public static Color32 GetColor32( Color32[] pix32, int x, int y, int w, int h)
		{
			return pix32[ (y * w) + x];
		}
		public static void SetColor32( ref Color32[] pix32, int x, int y, int w, int h, Color32 c)
		{
			pix32 [ (y * w) + x] = c;
		}


	}
}
