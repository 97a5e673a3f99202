/*
 * Keeps one live instance of a component that locks screen orientation by device type when it
 * wakes. Awake registers the first instance in a static field and destroys later duplicates, and
 * the registered one starts a coroutine that sets which autorotation directions are allowed and
 * then forces the orientation until the screen reports it. Phones get portrait only, and other
 * device types get landscape in either direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CYDAVIK.Core.V1.Settings {
    public class OrientationManager : MonoBehaviour
    {
        /// <summary>
        /// Set only by the first Awake to run, so Instance returns null before any manager has
        /// woken.
        /// </summary>
        static OrientationManager m_instance;
        
        public static OrientationManager Instance {
            get {
                
                return m_instance;
            }
        }

        protected virtual void Awake()
        {
            if (m_instance != null)
            {
                Debug.LogError("OrientationManager: Instance already exists. Deleting redundant controller.");
                // Destroy(this) removes only this component, leaving its GameObject in the scene.
                UnityEngine.Object.Destroy(this);
            }
            else
            {
                m_instance = this;
                SetInitialOrientation();
            }
        }

        public void SetInitialOrientation(){
            if(QualityManager.GetDeviceType() == HandheldType.PHONE)
                StartCoroutine(SetOrientationToPortraitOnly());
            else
                StartCoroutine(SetOrientationToLandscapeOnly());
        }
        public IEnumerator SetOrientationToPortraitOnly()
        {
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = false;

            // The assignment may not take effect at once, so the loop reassigns it each frame
            // until the screen reports portrait.
            while (Screen.orientation != ScreenOrientation.Portrait)
            {
                Screen.orientation = ScreenOrientation.Portrait;
                yield return null;
            }
        }

        public IEnumerator SetOrientationToLandscapeOnly()
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;

            // If the screen is already in a landscape orientation, nothing is forced.
            if (Screen.orientation == ScreenOrientation.LandscapeLeft || 
                Screen.orientation == ScreenOrientation.LandscapeRight || 
                Screen.orientation == ScreenOrientation.LandscapeLeft)
                yield break;

            while (Screen.orientation != ScreenOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                yield return null;
            }

            // Once in LandscapeLeft, AutoRotation lets the device turn to LandscapeRight, because
            // only the two landscape autorotate flags are on.
            Screen.orientation = ScreenOrientation.AutoRotation;
            yield return null;
           
           
        }
    }
}
