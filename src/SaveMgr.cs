/*
 * Copies GameMgr.singleton.hiScore to and from PlayerPrefs under one key, so the singleton must
 * exist before either call; Save also flushes PlayerPrefs to disk.
 */
using UnityEngine;

/// <summary>
/// ハイスコアのセーブとロード
/// </summary>
public class SaveMgr
{
    private const string KEY_HISCORE = "hiScore";

    // セーブされたハイスコアを読む（なければ0）
    public static void Load()
    {
        GameMgr.singleton.hiScore = PlayerPrefs.GetInt(KEY_HISCORE, 0);
    }

    // ハイスコアを保存
    public static void Save()
    {
        PlayerPrefs.SetInt(KEY_HISCORE, GameMgr.singleton.hiScore);
        PlayerPrefs.Save();
    }
}
