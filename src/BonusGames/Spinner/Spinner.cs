/*
 * Lets the player spin a 2D rigidbody by dragging and plays a sound whose pitch follows its spin
 * speed. Each drag step pushes the body at the previous pointer point along the pointer's
 * movement. While the pointer is held, angular drag grows every physics step to brake the spin,
 * and on release it returns to the configured value.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Db;
using Standard_Assets.Scripts;

namespace BonusGames.Spinner
{
	public class Spinner : MonoBehaviour, IDragHandler, IBeginDragHandler
	{

		[SerializeField] private Rigidbody2D rb2d;
		[SerializeField] private RectTransform rect;
		[SerializeField] private Vector2 firstPos;
		[SerializeField] private Vector2 secondPos;
		[SerializeField] private AudioSource audioSource;
		
		private void OnEnable()
		{
			rb2d.angularVelocity = 0f;
			rb2d.angularDrag = Settings.instance.spinnerSettings.angularDrag;
			
			// Each press starts a stream adding the dumping amount to the current drag every fixed
			// step until release, then emits the base drag; Switch drops an older press stream
			// when a new one starts.
			var im = GetComponent<Image>();
			
			im.OnPointerDownAsObservable()
				.Select( _ =>
					Observable.Concat
					(
						Observable.EveryFixedUpdate()
							.Select( __ => rb2d.angularDrag + Settings.instance.spinnerSettings.dumping )
							.TakeUntil( im.OnPointerUpAsObservable() )
						,
						Observable.Return( Settings.instance.spinnerSettings.angularDrag )
					)
				)
				.Switch()
				.DistinctUntilChanged()
				.TakeUntilDisable( this )
				.Subscribe(
					_ad => rb2d.angularDrag = _ad,
					_ => {},
					() => rb2d.angularDrag = Settings.instance.spinnerSettings.angularDrag
				);
		}

		private void FixedUpdate()
		{
			// Speeds up to 5 give silence; above that pitch is speed/800 within 0.1 to 3, e.g. 400
			// gives 0.5 and 3000 is capped at 3.
			audioSource.pitch =
				Physics.GetAbsAngularVelocity( rb2d ) > 5f
				? Mathf.Clamp( Physics.GetAbsAngularVelocity( rb2d ) / 800f, 0.1f, 3f ) 
				: 0f;
		}

		public void OnDrag( PointerEventData eventData )
		{
			if ( RectTransformUtility.ScreenPointToWorldPointInRectangle
				(
					rect,
					eventData.position,
					eventData.pressEventCamera,
					out var globalMousePos
				)
			)
				secondPos = globalMousePos;

			// If the pointer missed the plane, secondPos equals firstPos from the last step, so
			// the force is zero.
			rb2d.AddForceAtPosition
			(
				(new Vector2( secondPos.x - firstPos.x, secondPos.y - firstPos.y )) * Settings.instance.spinnerSettings.multiplier, 
				firstPos
			);

			firstPos = secondPos;
		}

		public void OnBeginDrag( PointerEventData eventData )
		{
			if ( RectTransformUtility.ScreenPointToWorldPointInRectangle
				(
					rect,
					eventData.position,
					eventData.pressEventCamera,
					out var globalMousePos
				)
			)
				firstPos = globalMousePos;
		}
	}
}
