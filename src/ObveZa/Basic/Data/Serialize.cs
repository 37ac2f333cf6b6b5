using UnityEngine;

namespace ObveZa.Basic.Data
{
	public static class Serialize
	{
		/// <summary>
		/// Writes the stored values to disk.
		/// </summary>
		public static void Commit()
		{
			PlayerPrefs.Save();
		}
	}
}
