using Core.Localization.LinguaFranca.Runtime;
using CYDAVIK.Core.V1.AppData;

namespace CYDAVIK.Core.V1.Utils
{
    /// <summary>
    /// The build's market and the language its texts are shown in.
    /// </summary>
    public static class MarketAndLanguage
    {
        /// <summary>
        /// US for the US market; every other market is INTERNATIONAL.
        /// </summary>
        public static MarketLocation GetMarketLocation()
        {
            return AppData.AppData.Market == MarketInfo.US ? MarketLocation.US : MarketLocation.INTERNATIONAL;
        }

        public static Language GetLocalizationLanguage()
        {
            return TranslationManager.instance.currentLanguage;
        }
    }
}
