/*
 * Compile-time app constants, with storeUrl composed from identifier.
 */
using UnityEngine;

public class GameSettings {
    public const string identifier = "com.ixmelix.racer.moto3d";
    public const string storeUrl = "https://play.google.com/store/apps/details?id=" + identifier;
    public const int version = 37;
}
