// Stand-in of LapinerTools.uMyGUI (the level editor's GUI kit): uMyGUI_TabBox, tabs each showing its own page.
using UnityEngine;

namespace LapinerTools.uMyGUI
{
    public class uMyGUI_TabBox : MonoBehaviour
    {
        /// <summary>各页的内容.</summary>
        public GameObject[] m_tabContents = new GameObject[0];

        /// <summary>显示第 index 页, 其他页隐藏.</summary>
        public void SelectTab(int index)
        {
            for (int i = 0; i < m_tabContents.Length; i++)
                if (m_tabContents[i] != null) m_tabContents[i].SetActive(i == index);
        }
    }
}
