/*
 * Shows a promotional icon on this object's mesh and opens a link when the object is clicked.
 * Awake picks one of ten numbered remote folders at random. The first Init call, from OnEnable or
 * Start, starts two coroutines that fetch a link text and an icon texture while the default icon
 * is shown. Each successful fetch calls SetSuccess, which moves mode to Success only once both
 * icon and url are set. Update then swaps the texture once and marks Complete. A click opens the
 * fetched link, or the Default constant until both have arrived.
 */
using UnityEngine;
using System.Collections;
using System;

namespace ObveZa.MonoBehaviour.More
{
	public class IconManager : UnityEngine.MonoBehaviour
	{
		public enum Mode
		{
			Init,
			Connect,
			Success,
			Failure,
			Complete,
		}

		public const string Default = "http://www.studio.example";
		public string defaultUrl = Default;
		public string Url;
		public string Icon;

		public UnityEngine.Texture defaultIcon;
		public string url;
		public UnityEngine.Texture icon;
		public Material material;
		public Mode mode;

		public bool isInit;

		public void InitUrl()
		{
			// The integer Random.Range excludes its upper bound, so i runs from 1 to 10 and both
			// paths share the same index.
			int i = UnityEngine.Random.Range (1, 11);
			Url = "http://img.promo.example/MORE_ZS89HW97TR/330_JewelPopDeluxe/Icon/Icon_"+i+"/url.txt";
			Icon = "http://img.promo.example/MORE_ZS89HW97TR/330_JewelPopDeluxe/Icon/Icon_"+i+"/icon.png";
		}

		void Awake()
		{
			InitUrl ();
		}

		void Start()
		{
			Init ();
		}

		void OnEnable()
		{
			Init ();
		}

		void Update()
		{
			InitSetIconTexture ();
		}

		void OnClick()
		{
			OpenMore ();
		}
		
		//初期化
		private void Init()
		{
			// The fetch runs once per component; the default icon is shown until the fetched one
			// is applied.
			if(!isInit)
			{
				isInit = true;
				GetMore ();
				mode = Mode.Connect;
			}
			MeshRenderer renderer = gameObject.GetComponent<UnityEngine.MeshRenderer> ();
			// The default texture is reapplied on every enable only until Complete, so re-enabling
			// after the swap keeps the fetched icon.
			if (renderer != null && renderer.material != null && mode != Mode.Complete) {
				renderer.material.mainTexture = defaultIcon;
			}
		}
		
		//更新で成功時アイコンを変更
		private void InitSetIconTexture()
		{
			// This runs every frame but acts only once, because setting Complete stops later
			// frames from reassigning the texture.
			if (isInit && mode == Mode.Success) {
				MeshRenderer renderer = gameObject.GetComponent<UnityEngine.MeshRenderer> ();
				if (renderer != null && renderer.material != null) {
					renderer.material.mainTexture = icon;
				}
				mode = Mode.Complete;
			}
		}

		//成功状態を作る
		public void SetSuccess()
		{
			// Both fetches call this, and each needs the other's result to be present, so
			// whichever finishes second moves mode to Success.
			if (icon != null && !string.IsNullOrEmpty (url)) {
				mode = Mode.Success;
			}
		}

		//指定URLを開く
		public void OpenUrl(string url)
		{
			if (string.IsNullOrEmpty (url)) {
				Debug.Log ("urlが設定されていません。");
				return ;
			}
			UnityEngine.Application.OpenURL (url);
		}

		//url未設定の場合
		//初期化されていない時
		public void OpenMore()
		{
			OpenMore (Default);
		}
		
		//初期化されていない時
		//指定URLを開く
		public void OpenMore(string url)
		{
			if (string.IsNullOrEmpty (url)) {
				Debug.Log ("urlが設定されていません。");
				return ;
			}

			// Until both the link and the icon have arrived, the caller's url is used; for
			// example, OpenMore() before the fetches end opens Default.
			if (string.IsNullOrEmpty (this.url) || icon == null) {
				UnityEngine.Application.OpenURL (url);
			} else {
				UnityEngine.Application.OpenURL (this.url);
			}
		}

		//アイコン取得
		public void GetMore(string url, Action<string> SetUrl, string icon, Action<Texture> SetIcon)
		{
			GetUrl (url, SetUrl);
			GetIcon (icon, SetIcon);
		}

		public void GetMore(Action<string> SetUrl, Action<Texture> SetIcon)
		{
			GetMore (Url, SetUrl, Icon, SetIcon);
		}

		public void GetMore(string url, string icon)
		{
			GetMore (url, null, icon, null);
		}

		public void GetMore()
		{
			GetMore (Url, null, Icon, null);
		}

		//本体から取得
		public void GetUrl(string url, Action<string> SetUrl)
		{
			StartCoroutine (this.GetUrlThread (url, SetUrl));
		}

		//本体から取得（スレッド）
		public IEnumerator GetUrlThread(string url, Action<string> SetUrl){
			if (string.IsNullOrEmpty (url)) {
				mode = Mode.Failure;
				Debug.Log ("urlが設定されていません。");
			} else {
				UnityEngine.WWW www = new UnityEngine.WWW (url);
				// The request is polled once per frame via yield return null; www is never null
				// here, so the loop exits only through break.
				while (www != null) {
					if (www.isDone) {
						// The body must download without error and parse as an absolute http or
						// https URI; otherwise mode becomes Failure.
						if (string.IsNullOrEmpty (www.error) && IsWebUrl (www.text)) {
							this.url = www.text.Trim ();
							SetSuccess ();
							if (SetUrl != null) {
								SetUrl (this.url);
							}
						} else {
							mode = Mode.Failure;
							Debug.Log ("URLの取得に失敗しました。");
						}
						break;
					}
					yield return null;
				}
			}
		}

		//http/httpsの絶対URLかどうか
		private static bool IsWebUrl(string value)
		{
			if (string.IsNullOrEmpty (value)) {
				return false;
			}
			Uri uri;
			return Uri.TryCreate (value.Trim (), UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		//本体から取得
		public void GetIcon(string icon, Action<Texture> SetIcon)
		{
			StartCoroutine (this.GetIconThread (icon, SetIcon));
		}

		//本体から取得（スレッド）
		public IEnumerator GetIconThread(string icon, Action<Texture> SetIcon){
			if (string.IsNullOrEmpty (icon)) {
				mode = Mode.Failure;
				Debug.Log ("iconが設定されていません。");
			} else {
				UnityEngine.WWW www = new UnityEngine.WWW (icon);
				while (www != null) {
					if (www.isDone) {
						if (string.IsNullOrEmpty (www.error)) {
							this.icon = www.texture;
							SetSuccess ();
							if (SetIcon != null) {
								SetIcon (www.texture);
							}
						} else {
							mode = Mode.Failure;
							Debug.Log ("アイコンの取得に失敗しました。");
						}
						break;
					}
					yield return null;
				}
			}
		}

	}
}
