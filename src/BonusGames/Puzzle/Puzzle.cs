/*
 * Runs a sliding-tile puzzle that rewards the key picked by PuzzleSlicer. On enable it either
 * resets the existing slices to their solved cells or builds the grid from the slicer's rects,
 * then assigns the slicer's sprites and shuffles the slices by swapping their cells in random
 * pairs. Dropping a slice swaps it with the slice whose cell is nearest the drop point, or sends
 * it back to its own cell. After each swap finishes, a frame-end check calls Win once every slice
 * sits in its original cell.
 */
using System.Collections;
using System.Collections.Generic;
using Standard_Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace BonusGames.Puzzle
{
	public class Puzzle : BonusGameBehaviour
	{

		[SerializeField] private List<Slice> slices; 
		[SerializeField] private RectTransform parent;
		public RectTransform canvasRect;

		/// <summary>
		/// Distance in local units within which a slice dropped near its own cell is returned there
		/// instead of swapped.
		/// </summary>
		[SerializeField] private float threshold = 50f;

		protected override void OnEnable()
		{
			base.OnEnable();
			key = PuzzleSlicer.slicedKey;
			
			StartCoroutine( MakeAndFillField() );
		}

		private IEnumerator MakeAndFillField()
		{
			if (slices.Count != 0)
			{
				foreach (var slice in slices)
				{
					slice.rt.localPosition = slice.originRect.position;
					slice.rect = slice.originRect;
				}
			}
			else
			{
				var ps = PuzzleSlicer.Instance.puzzleSettings;

				for (var x = 0; x < ps.sliceCount.x; x++)
				{
					for (var y = 0; y < ps.sliceCount.y; y++)
					{
						// Index y + sliceCount.y * x matches the layout of PuzzleSlicer.rects, so
						// slice i gets rect i; e.g. on a 3x4 grid, x=1, y=2 gives 6.
						var slice = Instantiate( ps.slicePrefab, parent ).GetComponent<Slice>().SetupSlice( ps.rects[ ps.sliceCount.y * x + y ] );
						
						slice.gameObject.name = x + "x" + y;             // for debug
						slices.Add( slice );
						
						// Creates one slice per frame.
						yield return new WaitForEndOfFrame();
					}
				}

				// Listeners are added once, when the slices are built; reused slices keep theirs.
				HandleEvents();
			}

			Fill();
			
			yield return null;
		}

		private void HandleEvents()
		{
			foreach ( var slice in slices )
			{
				slice.AddListener( EventTriggerType.PointerUp, OnPointerUp );
			}
		}

		private void Fill()
		{
			var sprites = PuzzleSlicer.sprites;
			
			for ( var i = 0; i < slices.Count; i++ )
			{
				// Slices were created in the same order as the sprites, so sprite i is the image
				// for solved cell i.
				slices[i].image.sprite = sprites[i];
			}
			
			MixPuzzle();
		}
		
		private void MixPuzzle()
		{
			var proto = new List<Slice>( slices );

			while ( proto.Count != 0 )
			{
				var ix = Random.Range( 0, proto.Count );
				var n1 = proto[ix];
				proto.RemoveAt( ix );

				// With an odd slice count the last picked slice has no partner and keeps its cell.
				if ( proto.Count == 0 )
				{
					break;
				}

				ix = Random.Range( 0, proto.Count );
				var n2 = proto[ix];
				proto.RemoveAt( ix );

				// swap
				var tmp = n1.rect;
				n1.rect = n2.rect;
				n2.rect = tmp;

				n1.rt.localPosition = n1.rect.position;
				n2.rt.localPosition = n2.rect.position;
			}
		}
		
		private Slice GetClosest( Slice slice )
		{
			// A drop within threshold of the slice's own cell yields null, so OnPointerUp sends it
			// back.
			if ( Vector2.Distance(slice.rt.localPosition, slice.rect.position) < threshold )
				return null;

			Slice closest = null;
			var min = float.MaxValue;

			foreach ( var item in slices )
			{
				if ( slice == item )
					continue;

				// Compares the drop point with each other slice's current cell, not its position,
				// so a slice mid-drag elsewhere still counts by its cell.
				var dist = Vector2.Distance( slice.rt.localPosition, item.rect.position );

				if ( dist >= min )
					continue;

				closest = item;
				min = dist;
			}

			return closest;
		}

		public void OnPointerUp( Slice slice )
		{
			var closestSlice = GetClosest( slice );
			
			if ( closestSlice )
			{
				slice.swapTween.Value = closestSlice.rect.position;
				closestSlice.swapTween.Value = slice.rect.position;

				// Cells are captured now and exchanged only when the swap tween completes.
				var rectSlice = slice.rect;
				var rectClosest = closestSlice.rect;
				slice.swap.onComplete.AddAction( () =>
				{
					slice.rect = rectClosest;
					closestSlice.rect = rectSlice;
					
					// The first sound plays when the moved slice has landed in its solved cell.
					Audio.SoundController.Play( slice.originRect == slice.rect ? "fx_puzzle_01" : "fx_puzzle_02" );
					StartCoroutine( CheckUpWinRoutine() );
				} );

				closestSlice.swap.enabled = slice.swap.enabled = true;
			}
			else
			{
				slice.backTween.Value = slice.rect.position;
				slice.back.enabled = true;
			}
		}

		private IEnumerator CheckUpWinRoutine()
		{
			yield return new WaitForEndOfFrame();
			
			foreach ( var slice in slices )
			{
				// Small tolerance for float error when comparing current and solved cell
				// positions.
				if ( Vector3.Distance( slice.rect.position ,slice.originRect.position ) > 0.0011f )
					yield break;
			}
			
			Win();
		}

	}
}
