/*
 * Parses a JSON array of notifications into Notice objects. The read and deleted flags are not in
 * the parsed fields, so they stay false.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public static class NoticeInfoController
{
    /// <summary>
    /// 解析通知列表信息
    /// </summary>
    /// <param name="jsonData">json</param>
    /// <returns>通知列表</returns>
    public static List<Notice> JsonToNoticeInfo(string jsonData)
    {
        JSONNode dataNode = JSON.Parse(jsonData);
		List<Notice> _notices = new List<Notice>();
		for (int i = 0; i < dataNode.Count; i++)
		{
			Notice notice = new Notice
			{
                notificationId = dataNode[i]["notificationId"],
                title = dataNode[i]["title"],
                content = dataNode[i]["content"],
                sendTime = System.Convert.ToDateTime(dataNode[i]["sendTime"])
			};

		    _notices.Add(notice);
        }

		return _notices;
    }

    public static string NoticeInfoToJson(List<Notice> notices)
    {
        return null;
    }
}
