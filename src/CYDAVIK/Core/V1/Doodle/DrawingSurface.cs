using System.Runtime.InteropServices.ComTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Doodle
{
	/// <summary>
	/// struct containing the Hue-Saturation-Value for a tinted color
	/// </summary>
	public struct HsvColor
	{
		public double H;
		public double S;
		public double V;

		public HsvColor(double h, double s, double v)
		{
			this.H = h;
			this.S = s;
			this.V = v;
		}

		public override string ToString()
		{
			return "{" + H + "," + S + "," + V + "}";
		}
	}

	/// <summary>
	/// This class represent a drawable surface GameObject with a Image component.
	/// </summary>
	public class DrawingSurface : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		/// <summary>
		/// The maximum byte channel value, so ClearSurface fills pixels with opaque white.
		/// </summary>
		protected const int COLOR_RESOLUTION = 255;
		public enum ToolMode { PENCIL=0, BRUSH, BUCKET };

		protected Texture2D m_texture;
		protected Texture2D m_maskTexture;

		protected Color32[] m_pixels;
		/// <summary>
		/// Allocated only when a mask is given. A true entry marks an outline pixel that the pencil
		/// and ClearSurface leave untouched.
		/// </summary>
		protected bool[] m_blockedPixels;

		private int m_width, m_height;

		private Image m_image;

		private ToolMode m_toolMode;
		private Color32 m_activeColor = new Color32(0x0,0xFF,0x0,0xFF);

		private bool m_mouseIsPressed;
		/// <summary>
		/// Becomes true after the first pixel of a stroke, so later drag events join to m_lastPixel
		/// with a line instead of isolated dots. OnPointerUp resets it.
		/// </summary>
		private bool m_line; //pour ne pas trouer
		private Vector2 m_lastPixel;

		public delegate void DrawingSurfaceDelegate(PointerEventData eventData);
		public event DrawingSurfaceDelegate OnPointerDownEvent;
		public event DrawingSurfaceDelegate OnPointerUpEvent;
		public event DrawingSurfaceDelegate OnDragEvent;

		void Awake ()
		{
		}

		/// <summary>
		/// Initializes the Bitmap that will be updated getting the mouse inputs
		/// </summary>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public virtual void Initialize(float width , float height, Texture2D maskTexture = null)
		{
			m_maskTexture = maskTexture;

			// With a mask, the bitmap size comes from the mask and width and height only set the
			// on-screen size. Without one, sizes are floored: 100.7 becomes 100.
			m_width = null == m_maskTexture ? Mathf.FloorToInt( width ) : m_maskTexture.width;
			m_height = null == m_maskTexture ? Mathf.FloorToInt( height ) : m_maskTexture.height;

			// With a mask, the mask texture itself is painted into. GetPixels32 needs it to be
			// readable.
			m_texture = null == m_maskTexture ? new Texture2D (m_width, m_height, TextureFormat.ARGB32, false) : m_maskTexture;

			if(m_maskTexture != null)
			{
				m_pixels = m_maskTexture.GetPixels32();
				m_blockedPixels = new bool[m_pixels.Length];
				for(int i=0;i < m_blockedPixels.Length ; ++i)
				{
					// Alpha above 1 (out of 255) counts as outline; alpha 0 or 1 stays paintable.
					m_blockedPixels[i] = m_pixels[i].a > 1;
				}

				m_texture.SetPixels32( m_pixels );
				m_texture.Apply();

			}
			else
			{
				//ici la texture n'est pas un mask
				m_pixels = m_texture.GetPixels32();
			}

			// Must run after m_pixels and m_blockedPixels are set, since it whitens every
			// non-blocked pixel.
			ClearSurface();

		
			// Get the required Image component
			m_image = this.gameObject.GetComponent<Image> ();
			if( m_image == null)
			{
				Debug.LogError( this.name + " Image component not found" );
			}
			// Create Sprite from Texture2D
			Rect rec = new Rect(0, 0, m_width, m_height);
			m_image.sprite = Sprite.Create(m_texture, rec, new Vector2(0.5f,0.5f));
			m_image.sprite.name = "drawing_surface_sprite_" + m_texture.name;
			// Update the GameObject RectTransform
			m_image.rectTransform.sizeDelta = new Vector2 (width, height);
		}

		public int Width
		{
			get { return m_width; }
		}

		public int Height
		{
			get { return m_height; }
		}

		/// <summary>
		/// Determines whether this instance is correct pixel coordinates specified pixel.
		/// </summary>
		/// <returns><c>true</c> if this instance is correct pixel coordinates specified pixel; otherwise, <c>false</c>.</returns>
		/// <param name="pixel">Pixel.</param>
		public bool isCorrectPixelCoordinates (Vector2 pixel )
		{
			return pixel.x >= 0 && pixel.y >= 0 && pixel.x < Width && pixel.y < Height;
		}

		/// <summary>
		/// Determines whether this instance is blocked pixel the specified pixel.
		/// </summary>
		/// <returns><c>true</c> if this instance is blocked pixel the specified pixel; otherwise, <c>false</c>.</returns>
		/// <param name="pixel">Pixel.</param>
		public bool isBlockedPixel(Vector2 pixel)
		{
			// Always true when there is no mask. The index is row-major, so pixel must already be
			// in range.
			return (m_maskTexture==null || m_blockedPixels[((int)pixel.y * Width) + ((int)pixel.x)]);
		}

		/// <summary>
		/// Gets the position of the mouse in the image of this DrawingSurface GameObject in a range of [0,0] to [imageWidth,imageHeight].
		/// This position is the pixel in the bitmap to edit
		/// </summary>
		/// <returns>The pixel position.</returns>
		/// <param name="pointerPosition">Pointer position.</param>
		public Vector2 GetPixelPosition( Vector2 pointerPosition )	
		{
			Vector2 localCursor;

			// Calculate the screen point relative to the m_image object. Return true if the point is found.
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(m_image.rectTransform, pointerPosition, Camera.main, out localCursor))
			{
				Debug.LogError("Screen point is out of DrawingSurface");
				m_mouseIsPressed = false;
				localCursor = Vector2.zero;
			}
			
			// Turns a pivot-relative point into 0..width and 0..height when the rect pivot is
			// centred, scaled from the rect's size to the bitmap's. For a 200×100 rect over a
			// 200×100 bitmap, local (-100,0) becomes (0,50). On failure this returns the centre.
			Vector2 rectPoint = localCursor + new Vector2( m_image.rectTransform.rect.width/2 , m_image.rectTransform.rect.height/2 );
			return new Vector2( rectPoint.x * m_width / m_image.rectTransform.rect.width, rectPoint.y * m_height / m_image.rectTransform.rect.height );
		}
		/// <summary>
		/// Clear the surface drawing
		/// </summary>
		public void ClearSurface()
		{
			for(int i =0;i < m_pixels.Length ; ++i)
			{
				// m_blockedPixels is null without a mask, so every pixel is cleared then.
				if( m_blockedPixels == null || !m_blockedPixels[i]) {
					m_pixels[i] = new Color32(COLOR_RESOLUTION,COLOR_RESOLUTION,COLOR_RESOLUTION,COLOR_RESOLUTION);
				}
			}
			
			m_texture.SetPixels32(m_pixels);
			m_texture.Apply();
		}

		/// <summary>
		/// Update the Bitmap to paint a pixel
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		void PaintAt(int x, int y)
		{
			switch(m_toolMode)
			{
			case ToolMode.PENCIL:
				// Row-major index, so x and y must be inside the bitmap.
				ApplyPencilAt( ( y * m_width + x));
				break;
			default:
				Debug.LogError("Tool not implemented:" + m_toolMode.ToString());
				break;
			}
		}

		/// <summary>
		/// Applies the pencil at.
		/// </summary>
		/// <param name="i">Pixel index.</param>
		void ApplyPencilAt( int i)
		{
			if(m_maskTexture != null && m_blockedPixels[i]) {
				return;
			}

			m_pixels[i] = m_activeColor;
		}

		void DrawPixel( Vector2 pixel )
		{
			// Out-of-range input ends the stroke, and later drags are ignored until the next
			// pointer down.
			if( ! isCorrectPixelCoordinates(pixel) )
			{
				Debug.LogError("pixel is out of image");
				m_mouseIsPressed = false;
				return;
			}

			if(m_line)
			{
				// Joining to the previous pixel fills gaps when drag events skip pixels between
				// frames.
				DrawLine((int)m_lastPixel.x, (int)m_lastPixel.y, (int)pixel.x, (int)pixel.y);
			}
			else
			{
				PaintAt( ((int) pixel.x) , (int) pixel.y);
			}
			m_lastPixel = pixel;

			// Update texture
			m_texture.SetPixels32(m_pixels);
			m_texture.Apply();

			if(m_line == false)
			{
				m_line = true;
			}
		}

		private void SwapInt(ref int lhs, ref int rhs) {
			int tmp = lhs;
				lhs = rhs;
				rhs = tmp;
		}

		/// <summary>
		/// Steep lines are transposed so the loop walks the longer axis, one pixel per step. For
		/// (0,0) to (4,2) it paints (0,0), (1,0), (2,1), (3,1) and (4,2).
		/// </summary>
		private void DrawLine(int x0, int y0, int x1, int y1) {
			bool steep = false;

			//si la pente est plus grande que 1
			if (Mathf.Abs(x0 - x1) < Mathf.Abs(y0 - y1)) {
				//on inverse les X et les Y
				SwapInt(ref x0, ref y0);
				SwapInt(ref x1, ref y1);
				//pour plus tard, pour deteriner laquelle on calcule
				steep = true;
			}

			// Si un des point est plus grand que l'autre
			// on inverse les point pour que la destination soit plus grande.
			if (x0 > x1) {
				SwapInt(ref x0, ref x1);
				SwapInt(ref y0, ref y1);
			}

			int dx = x1 - x0;
			int dy = y1 - y0;
			// When both points are the same, dx is 0 and slope is NaN. The loop then paints that
			// single pixel, and NaN > 0.5 is false.
			float slope = Mathf.Abs( (float)dy / (float)dx );

			float error = 0;

			//on commence a plot la point Y de point initial
			int vertical = y0;

			for (int horizontal = x0; horizontal <= x1; horizontal++) // on iter tous les pixels de x a x1
			{
				//si il y a eu une inversion de point on plot les coordonnes inverser.
				if (steep) {
					PaintAt(vertical , horizontal);
				} else {
					PaintAt(horizontal , vertical);
				}


				error += slope;
				if (error > 0.5f) { //on va bouger d'une unite
					//si on descends ou si on monte.
					vertical += (y1 <= y0) ? -1 : 1;
					error--;
				}
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if( OnPointerDownEvent != null)
				OnPointerDownEvent(eventData);
			// Get the position of a mouse click in pixel of DrawingSurface
			Vector2 cellPosition = GetPixelPosition(eventData.position);

			// Only PENCIL and BUCKET are handled, so BRUSH does nothing on pointer down. The
			// colour under the pointer is passed as the colour to replace.
			switch(m_toolMode)
			{
			case ToolMode.PENCIL:
				// Draw the required pixel, get the mouse status is pressed
				DrawPixel(cellPosition);
				m_mouseIsPressed = true;
				break;
			case ToolMode.BUCKET:
				int x = (int)cellPosition.x, y = (int) cellPosition.y;
				TextureUtilities.FloodFill( x , y , m_width, m_height, m_pixels[(y * m_width) + x], m_activeColor, ref m_pixels);
				m_texture.SetPixels32(m_pixels);
				m_texture.Apply();
				m_mouseIsPressed = false;
				break;
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if( OnPointerUpEvent != null)
				OnPointerUpEvent(eventData);
			m_mouseIsPressed = false;
			// Without this, the next stroke would start by drawing a line from the previous
			// stroke's last pixel.
			m_line = false;
		}

		public void OnDrag( PointerEventData eventData)
		{
			if(OnDragEvent != null)
				OnDragEvent(eventData);

			// Get the position of the mouse on Update
			Vector2 cellPosition = GetPixelPosition(eventData.position);

			// if not pressed, return
			if (m_mouseIsPressed == false)
				return;

			switch(m_toolMode)
			{
			case ToolMode.PENCIL:
				DrawPixel(cellPosition);
				break;
			case ToolMode.BUCKET:
				int x = (int)cellPosition.x, y = (int) cellPosition.y;
				TextureUtilities.FloodFill( x , y , m_width, m_height, m_pixels[(y * m_width) + x], m_activeColor, ref m_pixels );
				m_mouseIsPressed = false;
				break;
			}
		}
	}//EOClass DrawingSurface
}
