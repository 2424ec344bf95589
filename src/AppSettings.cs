/*
 * Holds static app identifiers and builds this app's store page address from its package id.
 */
using UnityEngine;

public class AppSettings {

	public static  string  PACKAGE_ID = "com.ixmelix.racer.moto3d";
	public static int THIS_APP_VERSION = 20170625;

	public static string MORE_APPS_DEFAULT_PACKAGE_ID = "com.ixmelix.racer.motofighter3d";
	/// <summary>
	/// Set once when the class initializes, after PACKAGE_ID; later changes to PACKAGE_ID do not
	/// reach it.
	/// </summary>
	public static string THIS_APP_STORE_URL = "https://play.google.com/store/apps/details?id="+PACKAGE_ID;

	public AppSettings() {

	}

	public static string GetThisAppStoreUrl() {
		return THIS_APP_STORE_URL;
	}
}
