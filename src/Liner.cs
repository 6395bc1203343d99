/*
 * Draws a polyline on its own LineRenderer: DrawLine starts a fresh two-point segment and
 * ExtendLine appends points, with the vertex count tracked in vertexs.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Liner : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private int vertexs;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(0);
    }

    // 太さ
    void SetWidth(float start, float end)
    {
        lineRenderer.SetWidth(start, end);
    }

    //2点間の線
    public void DrawLine(Vector2 start, Vector2 end)
    {
        vertexs = 2;
        lineRenderer.SetVertexCount(vertexs);
        lineRenderer.SetPosition(0, start);
        lineRenderer.SetPosition(1, end);
    }

    //位置追加
    public void ExtendLine(Vector2 end)
    {
        // Relies on DrawLine having set vertexs to 2; each call adds one point, so three calls
        // give five vertices.
        vertexs++;
        lineRenderer.SetVertexCount(vertexs);
        lineRenderer.SetPosition(vertexs - 1, end);
    }

    //線を消す
    public void ClearLine()
    {
        lineRenderer.SetVertexCount(0);
    }
}
