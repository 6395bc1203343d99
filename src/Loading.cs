/*
 * Waits one second, then loads the Main scene in the background while a slider shows progress, and
 * activates it only once loading reaches 0.9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;  //UIの名前空間

public class Loading : MonoBehaviour
{
    // ロードバー情報
    [SerializeField]
    private Slider _loadingBar;

    private AsyncOperation _async;    // 非同期

    private IEnumerator Start()
    {
        // 1秒待つ
        yield return new WaitForSeconds(1f);
        // 非同期でのシーン遷移を開始
        _async = SceneManager.LoadSceneAsync("Main");
        // 読み込み完了しても待機する
        _async.allowSceneActivation = false;
        // 読込が終わるまでループさせる
        while (_async.progress < 0.9f)
        {
            // With activation held back, Unity reports progress up to 0.9 and stops there, so this
            // loop ends at load completion rather than at 1.
            Debug.Log(_async.progress);
            // ロードバーを読み込み度に合わせて更新する
            _loadingBar.value = _async.progress;
            yield return 0;
        }
        Debug.Log("ロード完了");
        // 決定の合図
        Sound.PlaySE("ok");
        // ロードバー満タン
        _loadingBar.value = 1f;
        // 読込完了したらシーン遷移させる
        _async.allowSceneActivation = true;
        yield return _async;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
