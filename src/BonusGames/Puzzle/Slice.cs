/*
 * One draggable puzzle tile: it follows the pointer on the canvas plane and stores its solved cell
 * and current cell. Puzzle sets its cells and animates it through the swap and back tweens, and
 * hears its pointer-up through the registered trigger entries.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BonusGames.Puzzle
{
	public class Slice : MonoBehaviour, IDragHandler, IBeginDragHandler
	{

		public RectTransform rt;
		public Image image;
		
		/// <summary>
		/// originRect is the solved cell; rect is the cell the slice currently occupies.
		/// </summary>
		public Rect originRect;
		public Rect rect;
		
		public Sequenser swap;
		public MoveTween swapTween;
		public Sequenser back;
		public MoveTween backTween;
		
		[SerializeField] private EventTrigger etrigger;
		
		[SerializeField] private RectTransform canvasRect;
		/// <summary>
		/// Offset between the grab point and the slice position, so the slice does not jump to the
		/// pointer.
		/// </summary>
		private Vector3 d;
		
		private void Awake()
		{
			// Takes the canvas from the first Puzzle found in the scene.
			canvasRect = FindObjectOfType<Puzzle>().canvasRect;
		}

		public Slice SetupSlice( Rect rect )
		{
			rt.localScale = Vector3.one;
			rt.localPosition = rect.position;
			rt.sizeDelta = rect.size;
			
			originRect = rect;
			this.rect = rect;
			
			return this;
		}
		
		public Slice AddListener( EventTriggerType tType, UnityAction<Slice> action )
		{
			var entry = new EventTrigger.Entry {eventID = tType};
			// Each call adds a new entry, so the same action added twice runs twice.
			entry.callback.AddListener( _ => action( this ) );

			etrigger.triggers.Add( entry );
			
			return this;
		}

		public void OnBeginDrag( PointerEventData eventData )
		{
			if ( !RectTransformUtility.ScreenPointToWorldPointInRectangle
				(
					canvasRect,
					eventData.position,
					eventData.pressEventCamera,
					out var globalMousePos
				)
			)
				return;

			d = globalMousePos - rt.position;
			
			// Draws the dragged slice above its siblings.
			rt.SetAsLastSibling();
		}

		public void OnDrag( PointerEventData eventData )
		{
			if ( RectTransformUtility.ScreenPointToWorldPointInRectangle
				(
					canvasRect,
					eventData.position,
					eventData.pressEventCamera,
					out var globalMousePos
				)
			)
				rt.position = globalMousePos - d;
		}

	}
}
