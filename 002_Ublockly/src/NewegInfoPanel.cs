/*
 * Last registration step: collects a nickname and sex and sends them with the phone and password
 * that earlier panels stored in RegisterSystemManager. On success it records the user id and
 * leaves through LoadScene, which saves phone and password to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 新注册的人的额外信息
/// </summary>
public class NewegInfoPanel : MonoBehaviour {

    [SerializeField]
    InputField nickname;

    string sex = "man";

    /// <summary>
    /// 获取性别
    /// </summary>
    /// <param name="i"></param>
    public void GetSex(int i) {
        // Values other than 1 and 2 keep the previous choice, which starts as "man".
        switch (i)
        {
            case 1:
                sex = "man";
                break;
            case 2:
                sex = "woman";
                break;
        }

        print(sex);
    }

    /// <summary>
    /// 确认注册
    /// </summary>
    public void ConfirmRegister() {
        bool isStand = nickname.GetComponent<InputHint>().isStandard;

        if (isStand) {
            string phone = RegisterSystemManager.Instance.accountPhone;
            string pwd = RegisterSystemManager.Instance.pwd;


            HttpRequset.Instance.Register(phone,pwd,nickname.text,sex,RegisterSucceed);
        }
    }

    public void RegisterSucceed(ResultBase msg) {
        Register register = msg as Register;

        // Any non-zero status leaves the panel as it is and shows no message.
        if (register.status == 0) {
            ProcessController.Instance.SetUseId(register.userId);

            RegisterSystemManager.Instance.LoadScene();
        }
    }

}
