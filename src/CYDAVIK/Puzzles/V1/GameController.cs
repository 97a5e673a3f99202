using CYDAVIK.UnityAudio.V1;
using UnityEngine;

namespace CYDAVIK.Puzzles.V1
{
	/// <summary>
	/// The puzzle game's controller, found by its object's name. It holds the canvas the game's UI
	/// is parented to and the number of levels the puzzle has, and plays the sound of a placed piece.
	/// </summary>
	public class GameController : MonoBehaviour
	{
		public static readonly string CONTAINER_NAME = "GameController";

		/// <summary>
		/// The id the piece-placed clip is preloaded under in the audio player.
		/// </summary>
		private const string PIECE_PLACED_AUDIO = "puzzles_piece_placed";

		[SerializeField] private Canvas		m_uiCanvas;
		[SerializeField] private int		m_levels;
		[SerializeField] private AudioClip	m_piecePlacedClip;

		public Transform uiParent
		{
			get { return m_uiCanvas.transform; }
		}

		public int levels
		{
			get { return m_levels; }
		}

		/// <summary>
		/// Preloads the piece-placed clip as an effect, its id standing as its path. Without a clip, no sound is preloaded and
		/// playing it only logs a warning.
		/// </summary>
		private void Start()
		{
			if( m_piecePlacedClip != null )
			{
				UnityAudioPlayerController.instance.PreloadSound( new SoundConfigParamObject
				{
					m_uniqueId = PIECE_PLACED_AUDIO,
					m_pathToClip = PIECE_PLACED_AUDIO,
					m_clip = m_piecePlacedClip,
					m_groupType = AudioGroupType.EFFECT_AUDIO
				} );
			}
		}

		/// <summary>
		/// Plays the sound of a piece dropped on the board.
		/// </summary>
		public void PlayPiecePlacedAudio()
		{
			UnityAudioPlayerController.instance.PlaySoundById( PIECE_PLACED_AUDIO );
		}
	}
}
