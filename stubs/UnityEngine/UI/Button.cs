// Stand-in for Unity UI (UnityEngine.UI.Button): a pointer click runs onClick while the button is interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // The event system calls this only on an active, enabled Button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
                m_OnClick.Invoke();
        }
    }
}
