/// <summary>
/// Requests sent to the native side; the numbers come from Const and must match it.
/// </summary>
public enum Cmd
{
    initReq = Const.NATIVE_CMD_INIT,
    adsVideoReq = Const.CMD_SHOW_VIEDO,
    insertAds = Const.CMD_SHOW_INTERSTITIAL,
    showBanner = Const.CMD_SHOW_BANNER,
    hideBanner = Const.CMD_HIDE_BANNER
}

/// <summary>
/// Replies from the native side; each carries the number of the request it answers.
/// </summary>
public enum ReqCmd
{
    initRsp = Const.NATIVE_CMD_INIT,
    adsVideoRsp = Const.CMD_SHOW_VIEDO,
    insertAdsRsp = Const.CMD_SHOW_INTERSTITIAL
}
