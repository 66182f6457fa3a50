/*
 * Serializable puzzle configuration; rects is not stored but read from PuzzleSlicer on each
 * access.
 */
using UnityEngine;

namespace BonusGames.Puzzle {
    [System.Serializable]
    public struct PuzzleSettings {
        public GameObject slicePrefab;
        public Vector2Int sliceCount;
        public Rect spriteSize;
        public Rect[] rects => PuzzleSlicer.rects;
    }
}
