using System.Collections.Generic;

public static class DictionaryExtension
{
    /// <summary>
    /// 按键取值, 没有这个键时返回默认值 (null)
    /// </summary>
    public static TValue TryGet<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        TValue value;
        dic.TryGetValue(key, out value);
        return value;
    }
}
