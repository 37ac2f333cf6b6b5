// Stand-in for 2D Toolkit: a sprite that keeps its colour, and the sprite collection type.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	[SerializeField] Color colorValue = Color.white;
	public Color color { get { return colorValue; } set { colorValue = value; } }
}

public class tk2dSpriteCollectionData : MonoBehaviour { }
