{
  "menuBreak": 1,
  "gameEnterBreak": 3,
  "gameBreak": 1,
  "gameExitBreak": 2,
  "menuExitBreak": 3,
  "bannerAd": "banner.jpg",
  "bannerAdStoreId": "com.example.bannergame",
  "interstitialAd": "interstitial.jpg",
  "interstitialAdStoreId": "com.example.interstitialgame",
  "moreGamesStoreId": "com.ixmelix.racer.motofighter3d",
  "currentVersion": 38,
  "videoUrl": "https://www.youtube.com/watch?v=VIDEO_ID"
}
