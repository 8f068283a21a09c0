/*
 * Starts a TalkingData analytics session when the scene starts and tags it with the phone string
 * saved under accountPhone in PlayerPrefs.
 */
using UnityEngine;

public class TalkingStatistics : MonoBehaviour {

	void Start ()
    {
        Debug.Log("Unity SDK  init begin ");
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "TalkingData");
        Debug.Log("Unity SDK  init completed ");
        TDGAAccount.SetAccount(PlayerPrefs.GetString("accountPhone",null));
    }
	
	void Update () {
		
	}
}
