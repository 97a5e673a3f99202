/*
 * Assigns one random sprite from the list to the target image each time the object is enabled, and
 * keeps the chosen index for getRandomSelectedValue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Classroom.V1
{
    public class RandomSelectSprite : MonoBehaviour
    {
        /// <summary>
        /// Sprites selectable.
        /// </summary>
        [SerializeField]
        private Sprite[] m_selectableSprites;
        /// <summary>
        /// The target image.
        /// </summary>
        [SerializeField]
        private Image m_targetImage;

        private int m_Random;

        /// <summary>
        /// Returns the last chosen index, or 0 if no pick has happened yet.
        /// </summary>
        public int getRandomSelectedValue()
        {
            return m_Random;
        }


        private void OnEnable()
        {

            if (m_targetImage != null && m_selectableSprites != null && m_selectableSprites.Length > 0)
            {
                m_Random = UnityEngine.Random.Range(0, m_selectableSprites.Length);

                m_targetImage.sprite = m_selectableSprites[m_Random];
            }

        }

    }
}
