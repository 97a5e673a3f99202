namespace Core.Localization.LinguaFranca.Runtime
{
    using UnityEngine;

    /// <summary>
    /// The sprites of one language for a view: assets[i] goes onto the Image at
    /// pathsToSetAssetReference[i], a path under the view's root.
    /// </summary>
    public class LocalizedGraphicsReferencer : MonoBehaviour
    {
        public string[] pathsToSetAssetReference;
        public Sprite[] assets;

        /// <summary>
        /// Whether the referencer exists and holds both lists; their lengths are not compared.
        /// </summary>
        public static bool IsValid(LocalizedGraphicsReferencer referencer)
        {
            return referencer != null && referencer.pathsToSetAssetReference != null && referencer.assets != null;
        }
    }
}
