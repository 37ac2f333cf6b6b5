/*
 * Exposes device and app information read from a native class through static properties and two
 * lookup methods. Every native read first checks that the Java object exists and that Skip is off,
 * and it catches any exception. In those cases it returns a fallback instead: an empty string for
 * text, -1 for the version code and false for the app checks. Callers therefore cannot tell a
 * failed read from an empty value. CountryCodeSimOrLanguage and IsJapanese are built on the other
 * properties rather than calling native code directly.
 */
namespace Cross.Android
{
	using UnityEngine;

	/// <summary>
	/// Every property makes a fresh native call on each read, and nothing is cached. IsJapanese
	/// reads CountryCode twice, and CountryCodeSimOrLanguage reads the general country code only
	/// when the SIM one comes back empty.
	/// </summary>
	public class UserData : AndroidBase<UserData>
	{
		/// <summary>
		/// Name of the native class that every call in this type targets.
		/// </summary>
		protected override string ClassName { get { return "com.obveza.utility.UserData"; } }

		/// <summary>
		/// <para>AndroidIDを返します。</para>
		/// <para>法的ポリシーにより、AndroidIDを通信先へ送信する行為に規制及びストアの審査リジェクト理由となる可能性がありますので、ユーザのAndroidIDを送信する場合はプライバシーポリシー等に記載するなどの対策が必要です。</para>
		/// </summary>
		/// <value>AndroidIDかString.Empty</value>
		public static string AdvertisingId { get { if (UserData.ExistAndroidJavaObject == false || Skip) return string.Empty; try { return CallStatic<string>("getAdvertisingId"); } catch { return string.Empty; }}}

		/// <summary>
		/// <para>DeviceIDを返します。</para>
		/// </summary>
		/// <value>DeviceIDかString.Empty</value>
		public static string DeviceId { get { if (UserData.ExistAndroidJavaObject == false || Skip) return string.Empty; try { return CallStatic<string>("getDeviceId"); } catch { return string.Empty; }}}

		/// <summary>
		/// <para>モデルを返します。</para>
		/// </summary>
		/// <value>モデルかString.Empty</value>
		public static string DeviceModel { get { if (UserData.ExistAndroidJavaObject == false || Skip) return string.Empty; try { return CallStatic<string>("getDeviceModel"); } catch { return string.Empty; }}}

		/// <summary>
		/// <para>Wi-FiのMACアドレスを返します。</para>
		/// <para>法的ポリシーにより、Wi-FiのMACアドレスを通信先へ送信する行為に規制及びストアの審査リジェクト理由となる可能性がありますので、ユーザのMACアドレスを送信する場合はプライバシーポリシー等に記載するなどの対策が必要です。</para>
		/// </summary>
		/// <value>Wi-FiのMACアドレスかString.Empty</value>
		public static string MacAddress { get { if (UserData.ExistAndroidJavaObject == false || Skip) return string.Empty; try { return CallStatic<string>("getMacAddress"); } catch { return string.Empty; }}}

		/// <summary>
		/// <para>パッケージ名を返します。</para>
		/// </summary>
		/// <value>パッケージ名かString.Empty</value>
		public static string PackageName { get { if (UserData.ExistAndroidJavaObject == false || Skip) return string.Empty; try { return CallStatic<string>("getPackageName"); } catch { return string.Empty; }}}

		/// <summary>
		/// <para>国コードを返します。</para>
		/// </summary>
		/// <value>国コードかString.Empty</value>
		public static string CountryCode { get { if (UserData.ExistAndroidJavaObject == false || Skip) return string.Empty; try { return CallStatic<string>("getCountryCode"); } catch { return string.Empty; }}}

		/// <summary>
		/// <para>SIMが挿さっていないと無効です。</para>
		/// <para>取得した国コードを返します。</para>
		/// </summary>
		/// <value>SIMが無い場合か、国コードがない場合はString.Empty。それ以外は国コード</value>
		public static string CountryCodeSim { get { if (UserData.ExistAndroidJavaObject == false || Skip) return string.Empty; try { return CallStatic<string>("getCountryCodeSim"); } catch { return string.Empty; }}}

		/// <summary>
		/// <para>CountryCodeSimがString.Emptyの場合はCountryCodeを返します。</para>
		/// </summary>
		/// <value>CountryCodeSimがString.Emptyの場合はCountryCode</value>
		public static string CountryCodeSimOrLanguage { get { string countryCode = CountryCodeSim; return string.IsNullOrEmpty(countryCode) ? CountryCode : countryCode; }}

		/// <summary>
		/// <para>バージョンコードを返します。</para>
		/// </summary>
		/// <value>バージョンコードか-1</value>
		public static int VersionCode { get { if (UserData.ExistAndroidJavaObject == false || Skip) return -1; try { return CallStatic<int>("getVersionCode"); } catch { return -1; }}}

		/// <summary>
		/// <para>バージョン名を返します。</para>
		/// </summary>
		/// <value>バージョン名かString.Empty</value>
		public static string VersionName { get { if (UserData.ExistAndroidJavaObject == false || Skip) return string.Empty; try { return CallStatic<string>("getVersionName"); } catch { return string.Empty; }}}

		/// <summary>
		/// <para>日本語ならtrue</para>
		/// </summary>
		/// <value>日本語ならtrue</value>
		public static bool IsJapanese { get { string code = CountryCode; if (string.IsNullOrEmpty(code)) return false; return CountryCode.ToLower() == "jp"; }}

		/// <summary>
		/// <para>アプリケーション名を指定してアプリケーションがインストールされているかLaunchableActivityを持っているか調べる。</para>
		/// </summary>
		/// <param name="applicationName">調べたいアプリケーション名</param>
		/// <returns>
		///		<para>存在するならtrue、それ以外はfalse</para>
		/// </returns>
		public static bool IsExistApplicationFromApplicationName(string applicationName)
		{
			// A missing Java object or Skip gives false, the same result as an app that is not
			// installed.
			if (UserData.ExistAndroidJavaObject == false || Skip) return false;
			// The name is passed unchanged to the native method, and any exception thrown by the
			// call also yields false.
			try { return CallStatic<bool>("isExistApplicationFromApplicationName", applicationName); } catch { return false; }
		}

		/// <summary>
		/// <para>パッケージ名を指定してアプリケーションがインストールされているかLaunchableActivityを持っているか調べる。</para>
		/// </summary>
		/// <param name="packageName">調べたいパッケージ名</param>
		/// <returns>
		///		<para>存在するならtrue、それ以外はfalse</para>
		/// </returns>
		public static bool IsExistApplicationFromPackageName(string packageName)
		{
			// Same guard and fallback as the name lookup above, keyed by package name instead.
			if (UserData.ExistAndroidJavaObject == false || Skip) return false;
			try { return CallStatic<bool>("isExistApplicationFromPackageName", packageName); } catch { return false; }
		}
	}
}
