/*
 * A pooled board tile that is White, Black or the gray Outer border. It picks its sprite from
 * Bitmap by state and owns a LineRenderer that GameMgr uses to draw the drag path from this tile
 * to the next.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(LineRenderer))]
public class Panel : Token
{
    //パネルの状態
    public enum pState
    {
        White,
        Black,
        Outer
    }

    //マネージャー
    public static TokenMgr<Panel> Manager = null;
    // 線の太さ
    private const float LINE_WIDTH = 0.2f;

    // 見た目
    public pState State;
    // 線
    private LineRenderer lineRenderer;

    /// <summary>
    /// The line starts empty and tapers from LINE_WIDTH to 0.01 until DrawLine or LineGrow sets the
    /// width again.
    /// </summary>
    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(0);
        lineRenderer.SetWidth(LINE_WIDTH, 0.01f);
        lineRenderer.sortingLayerName = "Line";
    }

    // パネルの生成
    public static Panel Create(pState state, float px, float py)
    {
        // Manager must already be assigned; GameMgr.Start does that before the first board is
        // built.
        Panel panel = Manager.Launch(px, py, 0, 10);
        panel.ChangePanel(state);
        return panel;
    }

    // 白か黒か
    public void ChangePanel(pState state)
    {
        State = state;
        switch (State)
        {
            case pState.White:
                SpriteImage = Bitmap.GetSprite("panel(White)");
                break;
            case pState.Black:
                SpriteImage = Bitmap.GetSprite("panel(Black)");
                break;
            case pState.Outer:
                SpriteImage = Bitmap.GetSprite("panel(Gray)");
                break;
            default:
                break;
        }
    }

    //線を描画
    public void DrawLine(Vector3 pos)
    {
        float aim = Util.GetAim(transform.position, pos);
        float cos = Util.Cos(aim);
        float sin = Util.Sin(aim);
        // The 0.1 offset along the aim direction pushes both ends past the two tile centers, so
        // consecutive segments overlap at the joints.
        Vector3 aimCos = new Vector3(cos * 0.1f, sin * 0.1f);
        lineRenderer.SetVertexCount(2);
        if(transform.position == pos)
        {
            lineRenderer.SetWidth(LINE_WIDTH, LINE_WIDTH);
            lineRenderer.SetPosition(0, transform.position - aimCos);
            lineRenderer.SetPosition(1, pos + aimCos);
        }
        else
        {
            // A segment to another tile tapers to 0.05; LineGrow widens it evenly once the path
            // moves on.
            lineRenderer.SetWidth(LINE_WIDTH, 0.05f);
            lineRenderer.SetPosition(0, transform.position - aimCos);
            lineRenderer.SetPosition(1, pos + aimCos);
        }
    }

    //線を太くする
    public void LineGrow()
    {
        lineRenderer.SetWidth(LINE_WIDTH, LINE_WIDTH);
    }

    //線を削除
    public void ClearLine()
    {
        lineRenderer.SetVertexCount(0);
    }
}
