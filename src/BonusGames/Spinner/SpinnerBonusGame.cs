/*
 * Runs the spinner bonus round: a random target speed, rounded down to tens, is shown and the
 * round is won once the rotor spins faster than it. Physics stays off until OnPlay, a blinking
 * hint shows until the rotor first moves, and the current speed label is refreshed each frame.
 */
using System;
using System.Collections;
using System.Linq;
using Standard_Assets.Scripts;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Db;
using DG.Tweening;
using Localizations;

namespace BonusGames.Spinner
{
	public class SpinnerBonusGame : BonusGameBehaviour
	{
		
		[SerializeField] private Rigidbody2D rb;
		
		[SerializeField] private Text speed;
		[SerializeField] private Text bonusText;

		[SerializeField] private Sprite[] spinners;
		[SerializeField] private Image spinner;
		[SerializeField] private GameObject hint;
		[SerializeField] private float time;
		[SerializeField] private Color color;
		
		private int bonusSpeed;
		private string labelSpeed;
		private string labelBonus;
		
		protected override void Awake()
		{
			base.Awake();

			// English text gets a larger font size, 40, than other languages, 35.
			var fontSize = Application.systemLanguage == SystemLanguage.English ? 40 : 35;
			speed.fontSize = fontSize;
			bonusText.fontSize = fontSize;
			
			labelSpeed = Localization.GetString( "speed" );
			labelBonus = Localization.GetString( "bonus" );
		}

		protected override void OnEnable()
		{
			// Keeps the rotor from moving before the round starts.
			rb.simulated = false; 
			base.OnEnable();
			// Integer division rounds down to tens, e.g. 347 becomes 340.
			bonusSpeed = Random.Range
			             	(
			             		Settings.instance.spinnerSettings.lowerRangeBound
			             		,
			             		Settings.instance.spinnerSettings.upperRangeBound
			             	) / 10 * 10;

			bonusText.text = bonusSpeed.ToString( labelBonus + ": ####" );
				
			key = GameRewardManager.bonusKey;
			
			spinner.sprite = spinners.ToList().RandomElement();			
			StartCoroutine( SpinWaitRoutine() );
			
			// Loops the hint colour back and forth without end; the tween is killed the first time
			// the hint is disabled.
			var t = hint.GetComponent<Text>().DOColor( color, time ).SetLoops( -1, LoopType.Yoyo );
			
			hint.OnDisableAsObservable()
				.First()
				.Subscribe( _ => {
					                	t.Kill();
					                });
		}

		protected override void OnPlay()
		{
			rb.simulated = true;
		}

		private IEnumerator SpinWaitRoutine()
		{
			hint.SetActive( true );
			yield return new WaitUntil( () => Physics.GetAbsAngularVelocity( rb ) > 0f );
			hint.SetActive( false );
		}

		private void Update()
		{
			var angularVelocity = Physics.GetAbsAngularVelocity( rb );
			
			speed.text = angularVelocity.ToString( labelSpeed + ": ##0" ); 

			// Wins only while the round is in play and the speed is strictly above the target.
			if ( angularVelocity <= bonusSpeed || !play )
				return;

			Win();
		}

	}
}
