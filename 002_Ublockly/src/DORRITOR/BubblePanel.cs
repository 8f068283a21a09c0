using UnityEngine;
using UnityEngine.UI;

namespace DORRITOR
{
    /// <summary>
    /// 说话气泡 (积木 "说"): 显示说的话和说话物体的图标; 每个字显示 timePerChar 秒, 至少 minTime 秒, 然后说完, 气泡收起 (积木停止时也收起).
    /// </summary>
    public class BubblePanel : MonoBehaviour
    {
        /// <summary>气泡</summary>
        public GameObject bubble;
        /// <summary>说的话</summary>
        public Text text;
        /// <summary>说话物体的图标</summary>
        public Image icon;
        public float timePerChar = 0.25f;
        public float minTime = 2f;

        private float overTime;

        /// <summary>
        /// 显示一句话 (换掉正在说的)
        /// </summary>
        /// <param name="value">说的话</param>
        /// <param name="imagePath">说话物体的图标 (Resources 里的路径)</param>
        public void Show(string value, string imagePath)
        {
            bubble.SetActive(true);
            text.text = value;
            icon.sprite = Resources.Load<Sprite>(imagePath);
            overTime = Time.time + Mathf.Max(minTime, value.Length * timePerChar);
        }

        /// <summary>
        /// 这句话说完了
        /// </summary>
        public bool SpeckOver()
        {
            return Time.time >= overTime;
        }

        void Start()
        {
            // 积木停止时气泡收起
            MonoSingleton<BlocklyUIManager>.Instance.BlocklyStopEvent += () => bubble.SetActive(false);
        }

        void Update()
        {
            if (bubble.activeSelf && SpeckOver())
            {
                bubble.SetActive(false);
            }
        }
    }
}
