// Stand-in of the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount): a plain stand-in, nothing is sent anywhere.

/// <summary>统计 SDK 的入口: 启动时给应用 id 和渠道.</summary>
public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) { }
}

/// <summary>统计里的玩家账号.</summary>
public class TDGAAccount
{
    public static void SetAccount(string accountId) { }
}
