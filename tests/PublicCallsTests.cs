/*
 * Checks helpers that call no UI: building a store link with an encoded referrer, this app's own
 * store link, and JSON array conversion both ways.
 */
using Xunit;

public class PublicCallsTests : GameTest
{
    [Fact]
    public void StoreUrlsAndJsonArrays()
    {
        // The referrer is appended with an ampersand because the link already has a query, and its
        // value is encoded, with "=" as %3D and "&" as %26, so it stays one parameter.
        Assert.Equal("https://play.google.com/store/apps/details?id=a.b&referrer=utm_source%3DiconAd%26utm_medium%3Dcom.ixmelix.racer.moto3d",
            AdsUtils.CreateStoreUrl("https://play.google.com/store/apps/details?id=a.b", "iconAd"));
        Assert.Equal("https://play.google.com/store/apps/details?id=com.ixmelix.racer.moto3d", AppSettings.GetThisAppStoreUrl());
        // Serializing wraps the values in an object under "array", yet parsing accepts a bare
        // array string.
        Assert.Equal("{\"array\":[3,5]}", JsonHelper.arrayToJson(new[] { 3, 5 }));
        Assert.Equal(new[] { 3, 5 }, JsonHelper.getJsonArray<int>("[3, 5]"));
    }
}
