using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI
{
    /// <summary>
    /// A ToggleGroup that registers m_toggles with itself in Start and raises OnChange with the
    /// active toggle whenever one switches on.
    /// </summary>
    public class ToggleGroupController : ToggleGroup
    {
        public delegate void ChangedEventHandler(Toggle newActive);

        [SerializeField]
        private List<Toggle> m_toggles;
        private ChangedEventHandler m_onChange;

        protected override void Start()
        {
            base.Start();
            foreach (var toggle in m_toggles)
            {
                toggle.group = this;
                toggle.onValueChanged.AddListener(isSelected =>
                   {
                       // Only the switch-on is reported. The previous toggle switching off raises
                       // nothing, so each selection raises OnChange once.
                       if (!isSelected) return; DoOnChange(GetFirstActiveToggle());
                   });
            }
        }

        /// <summary>
        /// Returns the first toggle that is on, in m_toggles order, or null when none is.
        /// </summary>
        public Toggle GetFirstActiveToggle()
        {

            foreach (var toggle in m_toggles)
            {
                if (toggle.isOn)
                {
                    return toggle;
                }
            }
            return null;
        }

        /// <summary>
        /// Turns on every toggle whose GameObject name equals name and turns off the rest. The
        /// changes run in coroutines, so they are not yet applied when this returns. The result
        /// only says whether any name matched.
        /// </summary>
        public bool SelectValueByName(string name)
        {
            bool returnVal = false;

            foreach (Toggle currentToggle in m_toggles)
            {
                if (currentToggle.gameObject.name == name)
                {
                    this.StartCoroutine(InvokeOnValueChanged(currentToggle, true));
                    returnVal = true;
                }
                else
                {
                    this.StartCoroutine(InvokeOnValueChanged(currentToggle, false));
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Waits until the toggle has persistent listeners or the listener Start gives it, then sets its value and invokes the onValueChanged event.
        /// </summary>
        /// <returns>The coroutine enumerator.</returns>
        /// <param name="t">The toggle.</param>
        /// <param name="value">The value to set.</param>
        private IEnumerator InvokeOnValueChanged(Toggle t, bool value)
        {
            // Start puts the toggle in this group as it adds its listener.
            while (t.onValueChanged.GetPersistentEventCount() == 0 && t.group != this)
            {
                yield return null;
            }
            bool changed = t.isOn != value;
            t.isOn = value;
            // Setting isOn already raises onValueChanged when the value actually changes, so it
            // is raised here only otherwise.
            if (!changed)
            {
                t.onValueChanged.Invoke(value);
            }
        }

        protected virtual void DoOnChange(Toggle newactive)
        {
            // Copying to a local means the null check and the call use the same delegate.
            ChangedEventHandler onChange = m_onChange;
            if (onChange != null) onChange(newactive);
        }

        public event ChangedEventHandler OnChange
        {
            add { m_onChange = (ChangedEventHandler)Delegate.Combine(m_onChange, value); }
            remove { m_onChange = (ChangedEventHandler)Delegate.Remove(m_onChange, value); }
        }
    }
}
