/*
 * Converts between server JSON and homework data with SimpleJSON, holding no state.
 * JsonToHomeworkList and JsonToHomeworkInfo each walk a top-level JSON array and build one object
 * per element. JsonToHomeworkInfo also builds each question's list of answer options. AnswerToJson
 * goes the other way and packs the player's answers, in question order, into a JSON array string.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Json处理类
/// </summary>
public static class HomeworkInfoController
{
    /// <summary>
    /// 解析作业列表信息
    /// </summary>
    /// <param name="jsonData">json</param>
    /// <returns>作业列表</returns>
    public static List<Homework> JsonToHomeworkList(string jsonData)
    {
        // The data is read as an array. Each element's fields are taken by key, so a missing key
        // does not stop the loop.
        JSONNode dataNode = JSON.Parse(jsonData);
		List<Homework> _homeworks = new List<Homework>();
		for (int i = 0; i < dataNode.Count; i++)
		{
			Homework homework = new Homework
			{
				courseId=dataNode[i]["courseId"],
				teacherName=dataNode[i]["teacherName"],
				arrangementTime=System.Convert.ToDateTime( dataNode[i]["arrangementTime"]),
                courseName=dataNode[i]["courseName"],
                accuracy = dataNode[i]["accuracy"],
			};

		    _homeworks.Add(homework);
        }

		return _homeworks;
    }

    /// <summary>
    /// 解析作业题目信息
    /// </summary>
    /// <param name="jsonData">json</param>
    /// <returns>作业题目列表</returns>
    public static List<HomeworkQuestion> JsonToHomeworkInfo(string jsonData)
    {
        JSONNode dataNode = JSON.Parse(jsonData);
        List<HomeworkQuestion> _homeWorks = new List<HomeworkQuestion>();

        for (int i = 0; i < dataNode.Count; ++i) {
            HomeworkQuestion _homeWork = new HomeworkQuestion();

            // Unknown or missing type strings become QuestionType.None instead of failing, so such
            // questions still enter the list.
            switch((string)dataNode[i]["type"])
            {
                case "singleSelection":
                _homeWork.type = QuestionType.SingleChoose;
                break;

                case "multipleSelection":
                _homeWork.type = QuestionType.MultipleChoose;
                break;

                case "judgment":
                _homeWork.type = QuestionType.Judgment;
                break;

                default:
                _homeWork.type = QuestionType.None;
                break;
            }

            _homeWork.desc = dataNode[i]["desc"];
            List<Answer> _aswers = new List<Answer>();

            // Options keep the order of the JSON answers array, so index j here matches the order
            // they are shown in.
            for (int j = 0; j < dataNode[i]["answers"].Count; ++j) {
                Answer _answer = new Answer {
                    option=dataNode[i]["answers"][j]["option"],
                    desc=dataNode[i]["answers"][j]["desc"]
                };

                _aswers.Add(_answer);
            }

            _homeWork.answers = _aswers;
            // The right answer is kept as the raw string from the server. It is not checked
            // against the options.
            _homeWork.rightAnswer = dataNode[i]["rightAnswer"];

            _homeWorks.Add(_homeWork);
        }

        return _homeWorks;
    }

     /// <summary>
    /// 玩家做完题目上传作业
    /// </summary>
    /// <param name="playerAnswers">玩家作业</param>
    /// <returns>上传作业答案的json</returns>
    public static string AnswerToJson(string[] playerAnswers)
    {
        // 按题目顺序的回答, 例如 ["A","AC","A"]
        JSONArray answers = new JSONArray();
        // Index i in the output matches question i, so the array must be in the same order as the
        // list from JsonToHomeworkInfo.
        for (int i = 0; i < playerAnswers.Length; ++i)
            answers.Add(playerAnswers[i]);
        return answers.ToString();
    }
}
