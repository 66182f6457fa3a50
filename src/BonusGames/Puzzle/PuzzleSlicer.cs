/*
 * Holds, across scene loads, the sprite pieces for the current puzzle reward. When enabled it
 * builds them at once and again whenever the reward manager reports the current puzzle key
 * unlocked. Each piece is a grid cell of the puzzle image, offset into its atlas texture, and
 * Puzzle reads the shared static sprites, key and rects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Db;
using UniRx;
using UnityEngine;
using Object = System.Object;

namespace BonusGames.Puzzle
{
	public class PuzzleSlicer : MonoBehaviour
	{
		
		[SerializeField] internal PuzzleSettings puzzleSettings;
		
		public static Sprite[] sprites;
		public static string slicedKey;
		public static PuzzleSlicer Instance;
		
		/// <summary>
		/// Builds a fresh array on every access, in column-major order at index sliceCount.y * x +
		/// y; e.g. a 600-wide sprite over 3 columns gives 200-wide cells, column 2 starting at 400.
		/// </summary>
		internal static Rect[] rects
		{
			get
			{
				var sliceCount = Instance.puzzleSettings.sliceCount;
				var spriteSize = Instance.puzzleSettings.spriteSize;
				
				var result = new Rect[sliceCount.x*sliceCount.y];
				
				for ( var x = 0; x < sliceCount.x; x++ )
				{
					for ( var y = 0; y < sliceCount.y; y++ )
					{
						result[sliceCount.y * x + y] = new Rect(
							x * (spriteSize.width / sliceCount.x),
							y * (spriteSize.height / sliceCount.y),
							spriteSize.width / sliceCount.x, 
							spriteSize.height / sliceCount.y
						);
					}
				}

				return result;
			}
		}

		private static Rect Get_Sprite_Slice_From_Atlas_TexRect( Rect texRect, Rect sliceRect )
		{
			// Shifts a cell by the sprite's rect inside its atlas; texRect at (100, 50) and cell
			// (200, 0, 200, 150) give (300, 50, 200, 150).
			return new Rect(
				texRect.x + sliceRect.x, texRect.y + sliceRect.y,
				sliceRect.width, sliceRect.height
			);
		}
		
		private IEnumerator Make()
		{
			
			if ( !GameRewardManager.hasPuzzle )
			{
				// With no puzzle reward the slicer deactivates itself.
				gameObject.SetActive( false );
				yield break;
			}
			
			slicedKey = GameRewardManager.puzzleKey;
			
			var puzzle = Db.Db.GetPuzzle( slicedKey );
			var tr = puzzle.textureRect;
			
			sprites = new Sprite[rects.Length];
			
			for ( var i = 0; i < sprites.Length; i++ )
			{
				// Pivot at the centre of each piece; one piece is built per frame.
				sprites[i] = Sprite.Create
				(
					puzzle.texture,
					Get_Sprite_Slice_From_Atlas_TexRect( tr, rects[i] ),
					new Vector2( 0.5f, 0.5f )
				);				
				yield return new WaitForEndOfFrame();
			}
			
		}

		private void Awake()
		{
			Instance = this;
			
			DontDestroyOnLoad( gameObject );

			// With no puzzle reward OnEnable never runs, so no sprites are built.
			enabled = GameRewardManager.hasPuzzle;
		}
		
		private void OnEnable()
		{
			GameRewardManager.unlocked
				.Where( key => key == slicedKey )
				.TakeUntilDisable( this )
				.StartWith( (String) null )
				.Subscribe( _ => StartCoroutine( Make() ) );
		}
    }
}
