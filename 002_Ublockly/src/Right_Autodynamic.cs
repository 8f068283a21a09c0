using System.Collections.Generic;
using UnityEngine;

public class Right_Autodynamic : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void JudgeAmount()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform item in transform)
        {
            list.Add(item);
        }
        // Example: 9 children are 3 over six, which gives 2 extra rows of two.
        if (list.Count > 6)
        {
            print(this.name + Mathf.Ceil((list.Count - 6) / 2f));
        }
    }
}
