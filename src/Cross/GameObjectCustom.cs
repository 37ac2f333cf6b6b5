namespace Cross
{
	using UnityEngine;

	public static class GameObjectCustom
	{
		/// <summary>
		/// A null object is ignored.
		/// </summary>
		public static void Destroy(GameObject gameObject) { if (gameObject != null) Object.Destroy(gameObject); }
	}
}
