using UnityEngine;

/// <summary>
/// Only constants and statics, so callers read these through the class name.
/// </summary>
public class Const : MonoBehaviour
{
    /// <summary>
    /// These numbers are sent to the native layer; each must stay unique and unchanged unless the
    /// native side changes too.
    /// </summary>
    public const int NATIVE_CMD_INIT = 1;//原生初始化
    public const int NATIVE_CMD_INIT_AD = 2;//原生初始化广告
    public const int NATIVE_CMD_HIDE_COVER = 3;//原生隐藏闪屏
    public const int NATIVE_CMD_VIBRATE = 4;//原生震动
    public const int NATIVE_CMD_SHOW_MORE = 5;//原生展示 更多游戏
    public const int CMD_SHOW_VIEDO = 6;//播放 视频广告
    public const int CMD_SHOW_INTERSTITIAL = 7;//插屏广告
    
    public const int CMD_CLOSE_VIEDO = 8;//关闭 视频广告
    public const int CMD_CLOSE_INTERSTITIAL = 9;//关闭 插屏广告
    
    public const int CMD_SHOW_BANNER = 10;//展示横幅广告
    public const int CMD_HIDE_BANNER = 11;//关闭横幅广告
    public const string FLAG = "flag";  //接口标记
    /// <summary>
    /// Flag values are strings, compared as text rather than as numbers.
    /// </summary>
    public const string FLAG_TRUE = "1";//接口标记
    public const string FLAG_FALSE = "0";//接口标记
    public const int GAME_ID = 1079;//游戏标识
    public const int PLAT_ID = 1117;//平台标识
    public const int VERSION_CODE = 1100;//版本号
    
    public const string SERVER_URL = "https://config.example/s/SwitchingState.aspx";//游戏状态配置接口
    
    
    /// <summary>
    /// Static, so a value set at runtime lasts for the whole session.
    /// </summary>
    public static bool adShow = false;//控制广告，false不显示
    public static bool permanent_banner = false;//常驻banner
    public static bool inference_status = false;//游戏推荐入口
    public static bool little_native_ad = false;//小概率原生广告
    public static bool box_status = false;//宝箱的入口
    public static bool table_screen = false;//桌面弹窗
    public static int table_screen_rate = 50;//进入游戏异常进行插屏的概率
    public static int interstitialRate = 0;//插屏概率
    public static int notchHeight = 0;//app刘海高度
    public static bool forceToExit = false;//强制退出无视推荐页结果，无视概率
    public static bool excludeForce = true;//强制退出无视游戏配置开关
    public static bool autoVedio = false;//是否无比启动时播放视频
}
