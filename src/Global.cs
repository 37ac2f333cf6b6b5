/*
 * Static fields let any script reach shared references and strings.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
		public static MonoBehaviour mono;
		public static SceneManager scene;
		public static string deviceId;
		public static string country;
}
