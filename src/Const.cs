namespace ixreVel
{
    public class Const : Singleton<Const>
    {
        /// <summary>
        /// 广告位：0 横幅，1 插屏，2 激励视频，3 新用户激励视频
        /// </summary>
        public string[] AdList = new string[] { "banner", "interstitial", "video", "newUserVideo" };
    }
}
