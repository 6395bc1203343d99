/*
 * Gives a pooled sprite object short handles on its world position, uniform scale, Z rotation,
 * colour, sprite and Rigidbody2D velocity. Whether it is in use is just the GameObject's own
 * active flag, which Exists reads, Remove clears and TokenMgr.Launch sets again.
 */
using UnityEngine;

/// <summary>
/// TokenMgrでプールして使うスプライトの基底クラス
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class Token : MonoBehaviour
{
    // X座標（ワールド）
    public float X
    {
        get { return transform.position.x; }
        set { transform.position = new Vector3(value, transform.position.y, transform.position.z); }
    }

    // Y座標（ワールド）
    public float Y
    {
        get { return transform.position.y; }
        set { transform.position = new Vector3(transform.position.x, value, transform.position.z); }
    }

    // 拡大率（縦横同じ）
    public float Scale
    {
        get { return transform.localScale.x; }
        // Z scale is always 1 and the getter reads only X, so a scale made uneven elsewhere reads
        // back as its X.
        set { transform.localScale = new Vector3(value, value, 1); }
    }

    // 速度　Rigidbody2Dがない時は動かない
    public Vector2 Velocity
    {
        get
        {
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            // Without a Rigidbody2D the getter gives zero and the setter drops the value, so such
            // a token stays still after Launch.
            return body == null ? Vector2.zero : body.velocity;
        }
        set
        {
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            if (body != null)
            {
                body.velocity = value;
            }
        }
    }

    // 画像
    public Sprite SpriteImage
    {
        get { return GetComponent<SpriteRenderer>().sprite; }
        set { GetComponent<SpriteRenderer>().sprite = value; }
    }

    // 色を変える
    public void SetColor(float r, float g, float b, float a)
    {
        GetComponent<SpriteRenderer>().color = new Color(r, g, b, a);
    }

    // Z軸で回転
    public void Rotate(float deg)
    {
        transform.Rotate(new Vector3(0, 0, deg));
    }

    // 使用中かどうか
    public bool Exists
    {
        get { return gameObject.activeSelf; }
    }

    // 消す（プールに戻す）
    public void Remove()
    {
        // Colour and sprite survive this, and Launch resets position, scale, rotation and velocity
        // but not them.
        gameObject.SetActive(false);
    }
}
