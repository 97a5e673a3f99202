/*
 * Sets up the parent introduction screen. Init stores the LocalizedGraphicsReferencer prepared by
 * ParentDashboardHomeLoader, swaps in localized sprites and logs an analytics event for the
 * announcement popup. The continue handler marks the intro as seen on the server and calls the
 * loader's Init(true). That call skips BuildParent and reaches FinishInit(false), which destroys
 * the intro objects and loads the dashboard home prefab.
 */
using CYDAVIK.DalneTia.Client.Endpoints;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Analytics.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.ParentDashboard.V1
{
    public class ParentIntroduction : MonoBehaviour
    {
        private LocalizedGraphicsReferencer lgr;

        public void Init(LocalizedGraphicsReferencer lgr)
        {
            this.lgr = lgr;
            SetupLocalizedGraphics();
            AnalyticsReceiver.instance.LogEvent(new CustomAnalyticsEvent("@parents:parentAnnouncementPop", null, null, null, false));
        }

        /// <summary>
        /// The continue button: tells the server the intro was seen, then opens the dashboard home
        /// in its place.
        /// </summary>
        public void OnContinueClicked()
        {
            // Init(true) destroys this GameObject, which the loader holds as m_introInstance,
            // along with the referencer's object, so this handler should do no further work after
            // it.
            ParentDashboardHomeLoader.instance.SaveSeenIntro();
            ParentDashboardHomeLoader.instance.Init(true);
        }

        private void SetupLocalizedGraphics()
        {
            // Returns without changing any sprite when IsValid rejects lgr.
            if (!LocalizedGraphicsReferencer.IsValid(lgr)) return;

            GameObject obj;
            Transform child;
            Image image;

            var parent = transform;

            // pathsToSetAssetReference and assets are parallel arrays: the Image at path i, found
            // relative to this transform, gets assets[i], so index 2 gets assets[2]. Missing
            // objects or Images only log, and the loop moves on.
            for (int i = 0; i < lgr.pathsToSetAssetReference.Length; i++)
            {
                var path = lgr.pathsToSetAssetReference[i];
                if (string.IsNullOrEmpty(path) == false)
                {
                    child = parent.FindChild(path);
                    if (child != null && child.gameObject != null)
                    {
                        obj = child.gameObject;
                        if (obj != null)
                        {
                            image = obj.GetComponent<Image>();
                            if (image != null)
                            {
                                // overrideSprite is set so the prefab's own sprite stays assigned
                                // underneath.
                                image.overrideSprite = lgr.assets[i];
                            }
                            else
                            {
                                Debug.LogError("Could not locate Image at path: " + path);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Could not locate object at path: " + path);
                    }
                }
                else
                {
                    Debug.LogWarning("Path is empty at index: " + i);
                }
            }
        }
    }
}
