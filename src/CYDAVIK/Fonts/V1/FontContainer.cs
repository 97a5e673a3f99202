/*
 * Loads a prefab of fonts from an asset bundle and indexes its fonts by name. FontContainer sits
 * on the prefab and lists NGUI Font assets and TextMeshPro font assets. FontHolder asks
 * BundleStorage for the prefab and, in the callback, turns both lists into name-keyed
 * dictionaries. Three flags track progress: PreloadFont does nothing while a load is running or
 * after a success, so only a failed load can be retried.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace CYDAVIK.Fonts.V1
{
    public class FontContainer : MonoBehaviour
    {
        // Fonts for NGUI
        public List<Font> m_fonts;
		// TextMeshPro fonts.
		public List<TMP_FontAsset> m_fontAssets;
        public List<string> m_fontNames;
		public List<string> m_fontAssetNames;
    }

    /// <summary>
    /// Holds one named font prefab. Its dictionaries stay null until a successful load finds a
    /// FontContainer on the prefab.
    /// </summary>
    public class FontHolder {
        #region public members
        public string m_fontName;
        public string m_fontFolderName;
        public bool m_isLoading;
        public bool m_isFontLoaded;
        public bool m_isLoadingFailed;
        #endregion
        #region private members
        private Dictionary<string, Font> m_fontsDict;
        private Dictionary<string, TMP_FontAsset> m_fontAssetsDict;
        #endregion
        #region properties
        public Dictionary<string, Font> fontsDict {
            get { return m_fontsDict; }
        }
        public Dictionary<string, TMP_FontAsset> fontAssetsDict
        {
            get { return m_fontAssetsDict; }
        }
        #endregion

        #region constructor
        public FontHolder(string fontName, string fontFolder) {
            m_fontName = fontName;
            m_fontFolderName = fontFolder;
        }
        #endregion
        #region loader
        /// <summary>
        /// Passes itself and OnGetDictionary to BundleStorage, which reports the result through
        /// that callback.
        /// </summary>
        public void PreloadFont() {
            if (!m_isLoading && !m_isFontLoaded) {
                m_isLoading = true;
                m_isFontLoaded = false;
                // The failure flag is cleared here, so a retry after a failure starts from a clean
                // state.
                m_isLoadingFailed = false;
                Assets.V2.BundleStorage.instance.GetInstantiatedGameObject(m_fontFolderName, OnGetDictionary, m_fontName, this);
            }
        }
        /// <summary>
        /// m_isLoading is cleared on both paths. A success marks the font loaded even when the
        /// prefab has no FontContainer; the dictionaries then stay null.
        /// </summary>
        public void OnGetDictionary(bool isSuccess, GameObject obj, Assets.V2.AssetBundleRequest gameObjectFromBundle) {
            if (isSuccess) {
                m_isFontLoaded = true;
                CreateDictionaries(obj, ref m_fontsDict, ref m_fontAssetsDict);
            } else {
                m_isFontLoaded = false;
                m_isLoadingFailed = true;
                Debug.LogError("ATTENTION! Prefab with fonts " + m_fontName + " was not loaded!");
            }
            m_isLoading = false;
        }
        #endregion
        #region creating dictionaries 
        /// <summary>
        /// Writes straight into the holder's fields through ref, and leaves them unchanged when the
        /// prefab or its FontContainer is missing.
        /// </summary>
        private void CreateDictionaries(GameObject prefabWithFonts, ref Dictionary<string, Font> commonFonts, ref Dictionary<string, TMP_FontAsset> textMeshProFonts) {
            if (prefabWithFonts != null) {
                FontContainer fonts = prefabWithFonts.GetComponent<FontContainer>();
                if (fonts != null) {
                        List<Font> existFonts = fonts.m_fonts;
                        List<TMP_FontAsset> existNguiAssetsFonts = fonts.m_fontAssets;
                    commonFonts = CreateDictionary(existFonts);
                    textMeshProFonts = CreateDictionary(existNguiAssetsFonts);
                }
            }
        }

        /// <summary>
        /// When two fonts share a name, the earlier one in the list wins; two entries named "Arial"
        /// keep only the first.
        /// </summary>
        private Dictionary<string, Font> CreateDictionary(List<Font> list){
            Dictionary<string, Font> dict = new Dictionary<string, Font>();
            foreach (Font font in list) {
                if (!dict.ContainsKey(font.name)) {
                    dict.Add(font.name, font);
                }
            }
            return dict;
        }

        /// <summary>
        /// Same first-wins rule by asset name as the Font overload.
        /// </summary>
        private Dictionary<string, TMP_FontAsset> CreateDictionary(List<TMP_FontAsset> list)
        {
            Dictionary<string, TMP_FontAsset> dict = new Dictionary<string, TMP_FontAsset>();
            foreach (TMP_FontAsset font in list) {
                if (!dict.ContainsKey(font.name)) {
                    dict.Add(font.name, font);
                }
            }
            return dict;
        }
        #endregion
    }
}
