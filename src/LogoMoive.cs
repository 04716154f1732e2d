/*
 * Loads the "GameStart" scene as soon as this component starts.
 */
using UnityEngine;

public class LogoMoive : MonoBehaviour {

	void Start () {
        GoDownloadView_android();  //进入下载界面
	}

    void GoDownloadView_android()
    {
        Application.LoadLevel("GameStart");
    }
}
