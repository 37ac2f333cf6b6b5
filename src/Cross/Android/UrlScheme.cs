/*
 * Opens a URL through a native class, passing a GameObject name and a method name with it.
 */
using System;
using UnityEngine;

namespace Cross.Android
{
	public class UrlScheme : AndroidBase<UrlScheme>
	{
		protected override string ClassName { get { return "com.obveza.utility.UrlScheme"; } }

		/// <summary>
		/// Only add is escaped, with '#' turned into %23; url is passed unchanged, and a null or
		/// empty url does nothing.
		/// </summary>
		public static void Open(string url, string add, GameObject gameObject, string methodName)
		{
			if (string.IsNullOrEmpty(url)) return;

			try
			{
				CallStatic("open", new object[]
				{
					url + Uri.EscapeUriString(add ?? string.Empty).Replace(" ", "%20").Replace("#", "%23"),
					(gameObject == null ? string.Empty : gameObject.name),
					methodName
				});
			}
			catch {}
		}
	}
}
