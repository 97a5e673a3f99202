/*
 * Turns the red channel of a texture into a blurred grey outline whose alpha follows darkness, and
 * writes it back into the same texture. GaussianBlur copies the red values, scaled to 0–255, into
 * a float buffer and hands it to MakeBlur. MakeBlur approximates a Gaussian with three box blurs,
 * sized by BoxesForGauss. Each box blur is a horizontal running-sum pass followed by a vertical
 * one. The passes swap the same two buffers back and forth, so the input buffer is overwritten and
 * the final output always ends in result.
 */
using System.IO;
using UnityEngine;

namespace CYDAVIK.Puzzles.V1.Jigsaw
{
	public class JigsawOutlinesBlur : MonoBehaviour 
	{
		public static void GaussianBlur( ref Texture2D tex, int radius )
		{
			Color[] pix = tex.GetPixels();
			int numberOfPixels = pix.Length;
			
			float[] original = new float[numberOfPixels];
			int i;
			for (i = 0; i < numberOfPixels; i++)
			{
				// Only red is read, so the input is expected to be greyscale.
				original[i] = pix[i].r * 255;
			}
			
			float[] result = new float[numberOfPixels];
			MakeBlur( original, result, tex.width, tex.height, radius );
			
			//apply transparency to resulting image, outlines usually aren't of pure black
			Color[] newPix = new Color[numberOfPixels];
			for( int j=0; j < numberOfPixels; j++ )
			{
				float pc = (result[j]/255);
				// Alpha is twice the darkness, capped at 1: pc 0.25 gives 1.5, clamped to 1; pc
				// 0.75 gives 0.5; pc 1 gives 0.
				float of = (1f - pc) * 2;
				if(of > 1f)
				{
					of = 1f;
				}
				newPix[j] = new Color( pc, pc, pc, of);
			}
			
			tex.SetPixels(newPix);
			tex.Apply();
		}
		
		/// <summary>
		/// Saves the texture as a PNG file at the given path.
		/// </summary>
		/// <param name='tex'>
		/// Texture to save.
		/// </param>
		/// <param name='path'>
		/// Destination file path.
		/// </param>
		public static void SaveTexture( Texture2D tex, string path )
		{
			var bytes = tex.EncodeToPNG();
			System.IO.File.WriteAllBytes(path, bytes);
		}
		
		//-----blur algorytm---
		private static void MakeBlur( float[] original, float[] result, int w, int h, int r )
		{
			// Example for r 2: wl is 3, wu is 5 and m rounds to 2, giving box widths 3, 3 and 5,
			// which become radii 1, 1 and 2.
			int[] bxs = BoxesForGauss(r, 3);
			
			BoxBlur(original, result, w, h, (bxs[0] - 1) / 2);
			BoxBlur(result, original, w, h, (bxs[1] - 1) / 2);
			BoxBlur(original, result, w, h, (bxs[2] - 1) / 2);
		}
		
		/// <summary>
		/// Copies the input into result, blurs the rows into original, then the columns back into
		/// result.
		/// </summary>
		private static void BoxBlur( float[] original, float[] result, int width, int height, int radius )
		{
			for( int i = 0; i < original.Length; i++ )
			{
				result[i] = original[i];
			}
			
			HorizontalBlur(result, original, width, height, radius);
			VerticalBlur(original, result, width, height, radius);
		}
		
		private static void HorizontalBlur( float[] original, float[] result, int width, int height, int radius )
		{
			// Reciprocal of the window width 2r+1, so each output is the window mean, rounded to a
			// whole number.
			var iarr = 1f / (radius + radius + 1);
			
			for( int i = 0; i < height; i++ )
			{
				int ti = i * width,
				li = ti,
				ri = ti + radius;
				var fv = original[ti];
				var lv = original[ti + width - 1];
				// Pixels past the left edge count as copies of the first pixel. For r 1 and row
				// 10,20,30, val becomes 30, and the first output is (10+10+20)/3, which rounds to
				// 13.
				var val = (radius + 1) * fv;
				
				for( int j = 0; j < radius; j++ )
				{
					val += original[ti + j];
				}
				
				for( int j = 0; j <= radius ; j++ )
				{
					val += original[ri++] - fv;
					result[ti++] = Mathf.Round(val * iarr);
				}
				
				// The middle section slides the window by adding the entering pixel and removing
				// the leaving one.
				for( int j = radius + 1; j < width - radius; j++ )
				{
					val += original[ri++] - original[li++];
					result[ti++] = Mathf.Round(val * iarr);
				}
				
				for( int j = width - radius; j < width; j++ ){
					// Past the right edge, the last pixel lv stands in for missing neighbours.
					val += lv - original[li++];
					result[ti++] = Mathf.Round(val * iarr);
				}
			}
		}
		
		private static void VerticalBlur( float[] original, float[] result, int width, int height, int radius )
		{
			var iarr = 1f / (radius + radius + 1);
			
			for( int i = 0; i < width; i++ )
			{
				// Same scheme as HorizontalBlur along a column, stepping by width.
				int ti = i,
				li = ti,
				ri = ti + radius * width;
				
				var fv = original[ti];
				var lv = original[ti + width * (height - 1)];
				var val = (radius + 1) * fv;
				
				for( int j = 0; j < radius; j++ )
				{
					val += original[ti + j * width];
				}
				
				for( int j = 0; j <= radius; j++ )
				{
					val += original[ri] - fv;
					result[ti] = Mathf.Round(val * iarr);
					ri += width;
					ti += width;
				}
				
				for( int j = radius + 1; j < height - radius; j++ )
				{
					val += original[ri] - original[li];
					result[ti] = Mathf.Round(val * iarr);
					li += width;
					ri += width;
					ti += width;
				}
				
				for( int j = height - radius; j < height; j++ )
				{
					val += lv - original[li];
					result[ti] = Mathf.Round(val * iarr);
					li += width;
					ti += width;
				}
			}
		}
		
		private static int[] BoxesForGauss( float sigma, int n )
		{
			var wIdeal = Mathf.Sqrt(12 * sigma * sigma / n + 1); 
			var wl = Mathf.FloorToInt(wIdeal);
			
			// wl is forced to the nearest odd width at or below the ideal, so each box has a
			// centre pixel.
			if(wl % 2 == 0) wl--;
			
			var wu = wl + 2;
			// m is how many of the n boxes use the narrower width wl so that their combined spread
			// best matches sigma.
			var mIdeal = (12 * sigma * sigma - n * wl * wl - 4 * n * wl - 3 * n) / (-4*wl - 4);
			var m = Mathf.RoundToInt(mIdeal);
			
			var sizes = new int[n];
			for( var i = 0; i < n; i++ ) 
			{
				if( i < m ) sizes[i] = wl;
				else sizes[i] = wu;
			}
			
			return sizes;
		}
	}
}
