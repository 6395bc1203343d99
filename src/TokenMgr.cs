/*
 * Keeps a list of copies of one prefab and hands them out as moving tokens. The constructor makes
 * size inactive copies; Launch reuses the first inactive one or adds a new copy, resets it and
 * sets its velocity, and RemoveAll deactivates every active one. The list never shrinks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tokenをプールして使い回すマネージャー
/// </summary>
public class TokenMgr<T> where T : Token
{
    // プール
    public List<T> pool = new List<T>();
    private GameObject prefab;

    // Resources/Prefabs/ 以下のプレハブ名から作る
    public TokenMgr(string name, int size) : this(Resources.Load<GameObject>("Prefabs/" + name), size)
    {
    }

    public TokenMgr(GameObject prefab, int size)
    {
        this.prefab = prefab;
        for (int i = 0; i < size; i ++)
        {
            pool.Add(Create());
        }
    }

    // 非アクティブで生成
    private T Create()
    {
        GameObject obj = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        obj.SetActive(false);
        return obj.GetComponent<T>();
    }

    // 空いているものを取り出して発射する（足りなければ増やす）
    public T Launch(float x, float y, float direction, float speed)
    {
        T token = pool.Find(t => !t.Exists);
        if (token == null)
        {
            token = Create();
            pool.Add(token);
        }
        token.X = x;
        token.Y = y;
        token.Scale = 1;
        token.transform.eulerAngles = Vector3.zero;
        // Direction is in degrees counterclockwise from +x: direction 90 with speed 5 gives a
        // velocity of about (0, 5).
        token.Velocity = new Vector2(Util.Cos(direction) * speed, Util.Sin(direction) * speed);
        // Activating last means the token is never active while still carrying the state of its
        // previous use.
        token.gameObject.SetActive(true);
        return token;
    }

    // 全部消す
    public void RemoveAll()
    {
        foreach (T token in pool)
        {
            if (token.Exists)
            {
                token.Remove();
            }
        }
    }
}
