/*
 * Draws a highlighted pay line as a chain of child LineRenderer segments between consecutive path
 * points.
 */
using UnityEngine;

public class HighlightLine : MonoBehaviour 
{
	public Vector3[] path; // start and end vector for each segment
	public LineRenderer[] lineRenderers; // which segments to display
	public int total = 5;

    void Start()
    {
        lineRenderers = GetComponentsInChildren<LineRenderer>();

        foreach (var lineRenderer in lineRenderers)
        {
            lineRenderer.SetWidth(0.25f, 0.25f);
            lineRenderer.SetVertexCount(2);
        }
    }

    public void DrawLines()
	{
        // Segment i runs from path[i] to path[i + 1], so path needs one more point than there are
        // renderers: five segments need six points.
        for (var i = 0; i < lineRenderers.Length; i++)
        {
            var lineRenderer = lineRenderers[i];
            lineRenderer.enabled = true;
            lineRenderer.SetPosition(0, path[i]);
            lineRenderer.SetPosition(1, path[i + 1]);
        }
	}

    public void SetVisible(bool on)
    {
        foreach (var lineRenderer in lineRenderers)
        {
            lineRenderer.enabled = on;
        }
    }
}
