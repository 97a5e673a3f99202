using UnityEngine;

namespace CYDAVIK.Puzzles.V1
{
	/// <summary>
	/// The puzzle scene's level selector. The confirmation modal shows the puzzle's preview, and
	/// destroys the texture it was given when the next one opens, so every press hands it a copy.
	/// </summary>
	public class PuzzleLevelSelector : LevelSelector
	{
		[SerializeField] protected Texture2D		m_previewTexture;

		protected override void SelectLevel( int level )
		{
			m_parameters.m_image = Instantiate( m_previewTexture );
			base.SelectLevel( level );
		}
	}
}
