/*
 * Builds store links tagged with a campaign source by appending the source and the GameSettings
 * identifier to a base URL. The Google Play form puts them in a percent-encoded referrer
 * parameter.
 */
using UnityEngine;
using System.Text;

public class AdsUtils{

	private static string CreateGooglePlayUrl(string baseUrl, string source)
	{
		StringBuilder builder = new StringBuilder(baseUrl);
		builder.Append("&referrer=utm_source%3D");
		builder.Append(source);
		builder.Append("%26utm_medium%3D");
		builder.Append(GameSettings.identifier);
		return builder.ToString();
	}

	private static string CreateAppStoreUrl(string baseUrl, string source)
	{
		StringBuilder builder = new StringBuilder(baseUrl);
		builder.Append("?");
		builder.Append("pt=PROVIDER_TOKEN&ct=");
		builder.Append(source)
			   .Append("_")
			   .Append(GameSettings.identifier);
		builder.Append("&mt=8");
		return builder.ToString();
	}

	/// <summary>
	/// This always uses the Google Play form. For source "menu" it returns baseUrl +
	/// "&amp;referrer=utm_source%3Dmenu%26utm_medium%3D" + identifier, so baseUrl must already have
	/// a query string.
	/// </summary>
	public static string CreateStoreUrl(string baseUrl, string source)
	{
		return CreateGooglePlayUrl(baseUrl, source);
	}
}
