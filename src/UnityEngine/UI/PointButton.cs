/*
 * A Selectable that raises a UnityEvent carrying the PointerEventData for left-button clicks, and
 * only while it is active and interactable.
 */
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
	public class PointButton : Selectable,IPointerClickHandler
	{
		[Serializable]
		public class PointButtonClickedEvent : UnityEvent<PointerEventData>
		{}
		
		/// <summary>
		/// FormerlySerializedAs lets listeners that were saved under the field name onClick still
		/// load.
		/// </summary>
		[FormerlySerializedAs("onClick")]
		[SerializeField]
		private PointButtonClickedEvent m_OnClick = new PointButtonClickedEvent();
		
		protected PointButton()
		{}
		
		public PointButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		private void Press(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable())
				return;
			
			m_OnClick.Invoke( eventData );
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Right and middle clicks are ignored, so only the left button reaches Press.
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			Press(eventData);
		}
	}
}
