/// <summary>
/// 地图保存的结果: 0 成功, -1 失败
/// </summary>
public delegate void SaveMapSuccess(int state);
