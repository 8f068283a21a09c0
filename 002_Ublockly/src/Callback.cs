
/// <summary>
/// http请求结束的回调: 解析后的返回信息
/// </summary>
public delegate void Callback(ResultBase msg);

/// <summary>
/// http联机连接结束的事件
/// </summary>
public delegate void OnConnectOver(HttpConnect http);
