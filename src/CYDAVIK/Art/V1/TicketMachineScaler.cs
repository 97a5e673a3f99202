/*
 * Scales this object uniformly so its RectTransform height matches rootRectTransform's height, at
 * the end of the frame Start runs in. For a root height of 1080 and an own height of 540, the
 * scale is 2, and the value from GetZ is doubled through SetZ.
 */
using UnityEngine;
using System.Collections;

namespace CYDAVIK.Art.V1
{
    public class TicketMachineScaler : MonoBehaviour
    {
        public RectTransform rootRectTransform;

        void Start()
        {
            StartCoroutine(InitTicketMachine());
        }

        IEnumerator InitTicketMachine()
        {
            yield return new WaitForEndOfFrame();
            InitScaleOfTicketMachine();
        }


        void InitScaleOfTicketMachine()
        {
            RectTransform ticketColliderRectTransform = this.gameObject.GetComponent<RectTransform>();
            float ticketMachineHeight = 0, rootHeight = 0;
            ticketMachineHeight = ticketColliderRectTransform.sizeDelta.y;
            rootHeight = rootRectTransform.sizeDelta.y;
            float scale = rootHeight / ticketMachineHeight;
            this.transform.localScale = new Vector3(scale, scale, scale);
            ticketColliderRectTransform.SetZ(ticketColliderRectTransform.GetZ() * scale);
        }
    }
}
