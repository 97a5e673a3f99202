/*
 * Holds a public preview texture field and a static Create that always returns null.
 */
using CYDAVIK.Core.V1;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1.UI
{
  public class PuzzlePreview
  {
    public Texture2D previewTexture;

    public static Texture2D Create(UnityEngine.UI.Image image)
    {
      return null;
    }
  }
}
