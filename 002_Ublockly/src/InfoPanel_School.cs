/*
 * Adds school and class labels to the profile panel, filled after the base fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class InfoPanel_School : InfoPanel
{
    [SerializeField]
    private Text school;
    [SerializeField]
    private Text className;
    /// <summary>
    /// 加上学校和班级 (第一个班级的; 没有班级时不填)
    /// </summary>
    public override void Init(UserInfo info)
    {
        base.Init(info);
        if (info.classesInfo.Length > 0)
        {
            school.text = info.classesInfo[0].schoolName;
            className.text = info.classesInfo[0].className;
        }
    }
    
}
