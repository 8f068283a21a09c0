using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One parsed question built by HomeworkInfoController.JsonToHomeworkInfo; answers keeps the
/// options in data order.
/// </summary>
public class HomeworkQuestion{

    /// <summary>
    /// 题目类型 단일 선택 Single choice 다중 선택 Multiple choices 시비 Right or wrong
    /// </summary>
    public QuestionType type;

     /// <summary>
    /// 题干描述
    /// </summary>
    public string desc;

     /// <summary>
    /// 选项列表
    /// </summary>
    public List<Answer> answers;

     /// <summary>
    /// 正确答案
    /// </summary>
    public string rightAnswer;
}
