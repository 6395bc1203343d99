/*
 * Static helpers for finding the collider under the mouse on one layer, working with angles in
 * degrees, and loading a sprite alone or by name from a sliced texture.
 */
using UnityEngine;

/// <summary>
/// 便利関数
/// </summary>
public class Util
{
    // マウスの下にあるオブジェクトを取得（なければnull）
    public static T GetMouseOnObject<T>(string layerName) where T : Component
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // NameToLayer gives -1 for an unknown name, and 1 << -1 in C# is 1 << 31, so the test then
        // looks at layer 31 alone.
        Collider2D collider = Physics2D.OverlapPoint(pos, 1 << LayerMask.NameToLayer(layerName));
        if (collider == null)
        {
            return null;
        }
        return collider.GetComponent<T>();
    }

    // fromからtoへの角度（度）
    public static float GetAim(Vector2 from, Vector2 to)
    {
        // Atan2 gives -180 to 180 degrees: from (0, 0) to (0, 1) is 90, and to (-1, 0) is 180.
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
    }

    // 度数のcos
    public static float Cos(float deg)
    {
        return Mathf.Cos(deg * Mathf.Deg2Rad);
    }

    // 度数のsin
    public static float Sin(float deg)
    {
        return Mathf.Sin(deg * Mathf.Deg2Rad);
    }

    // スプライトを取得　multisprを指定したら分割されたスプライトからその名前のものを返す
    public static Sprite GetSprite(string path, string multispr)
    {
        if (string.IsNullOrEmpty(multispr))
        {
            return Resources.Load<Sprite>(path);
        }
        foreach (Sprite sprite in Resources.LoadAll<Sprite>(path))
        {
            if (sprite.name == multispr)
            {
                return sprite;
            }
        }
        return null;
    }
}
