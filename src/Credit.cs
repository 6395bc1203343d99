/*
 * Returns from the credits screen to the Title scene when the back button is pressed, with a click
 * sound and a one-second fade out and in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Credit : MonoBehaviour
{
    //戻るボタン
    [SerializeField]
    private Button backButton;

    /// <summary>
    /// Disabling the button first keeps a second click from starting another transition coroutine.
    /// </summary>
    public void OnClickBack()
    {
        //ボタンをクリックできないようにする
        backButton.enabled = false;
        StartCoroutine(BackToTitle());
    }

    IEnumerator BackToTitle()
    {
        Sound.PlaySE("kettei-01");
        yield return new WaitForSeconds(0.5f);
        // フェードアウト開始　1秒かけて行う
        Screen.FadeOut(1f);
        //1秒待つ
        yield return new WaitForSeconds(1f);
        // シーン切り替え
        SceneManager.LoadScene("Title");
        // フェードイン開始　1秒かけて行う
        Screen.FadeIn(1f);
    }
}
