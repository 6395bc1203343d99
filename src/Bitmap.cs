/*
 * Loads every sprite under the Resources folder Bitmap into a name-keyed pool the first time the
 * single instance is created, then serves sprites by name. Static GetSprite creates that instance
 * lazily, so the first lookup pays the load cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bitmap
{
    private bool isLoaded;  //画像データを読み込んだかどうか
    private Dictionary<string, Sprite> poolSprite = new Dictionary<string, Sprite>();

    private Bitmap()
    {
        _LoadGraphicWithFolders();
    }

    // Singletonの場合
    private static Bitmap singleton = null;

    // singletonの生成
    public static Bitmap GetInstance()
    {
        // The first call builds the instance, and its constructor fills the pool.
        return singleton ?? (singleton = new Bitmap());
    }

    // フォルダのテクスチャロード処理
    private void _LoadGraphicWithFolders()
    {
        if(isLoaded)
        {
            return;
        }
        Debug.Log("画像ファイルロード");
        string path = "Bitmap";
        Sprite[] sprites = Resources.LoadAll<Sprite>(path);
        foreach (var sprite in sprites)
        {
            // Two sprites with the same name make Dictionary.Add throw, which stops the load
            // before isLoaded is set.
            poolSprite.Add(sprite.name, sprite);
        }
        isLoaded = true;
    }

    // インスタンス呼び出し。
    public static Bitmap InstanceThis()
    {
        return GetInstance();
    }

    public static Sprite GetSprite(string name)
    {
        return GetInstance()._GetSprite(name);
    }

    // 既存の画像データを返す
    private Sprite _GetSprite(string name)
    {
        if (poolSprite.ContainsKey(name))
        {
            return poolSprite[name];
        }
        Debug.LogError("Bitmap.GetSprite 指定された画像 " + name + "が見つかりません。");
        return null;
    }
}
