/*
 * Checks an InputField against a minimum length when editing ends, and exposes the result in
 * isStandard, which the login, register and password panels read before they send any request.
 * Typing only hides the hint text; isStandard keeps its last value until the next end-edit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 输入框提示
/// </summary>
public class InputHint : MonoBehaviour {

    [SerializeField]
    Text hintText;
    InputField input;
    /// <summary>
    /// Starts false, so a field whose editing never ended blocks every caller's submit.
    /// </summary>
    [HideInInspector]
    public bool isStandard;

    /// <summary>
    /// 字符长度限制
    /// </summary>
    [SerializeField]
    int length = 11;

    
    void Start () {
        input = GetComponent<InputField>();
        input.onValueChanged.AddListener(ValueChanged);
        input.onEndEdit.AddListener(Hint);     
    }

    /// <summary>
    /// 输入框内容改变
    /// </summary>
    /// <param name="value"></param>
    void ValueChanged(string value) {
        hintText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="value">要检测的值</param>
    public void Hint(string value) {
        value = value.Trim();

        // Surrounding spaces are trimmed before the check: with length 11, ten characters padded
        // with spaces still fail, and eleven characters pass.
        if (value == string.Empty || value.Length < length) {
            hintText.gameObject.SetActive(true);
            isStandard = false;
        }
        else {
            isStandard = true;
        }
    }
}
