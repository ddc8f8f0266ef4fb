/*
 * Sets the line material's horizontal tiling to the distance between the first and last points
 * divided by the line width, so the texture repeats in proportion to length. Start scales once and
 * then disables the component unless scaleInUpdate is set, in which case Update repeats this every
 * frame.
 */
using UnityEngine;

public class DottedLineRenderer : MonoBehaviour
{
    private LineRenderer _lineRenderer;
    private Renderer _rend;
    public bool scaleInUpdate = false;

    void Start()
    {
        ScaleMaterial();
        enabled = scaleInUpdate;
    }
    
    public void ScaleMaterial()
    {
        _lineRenderer = GetComponent<LineRenderer>();
        _rend = GetComponent<Renderer>();

        // Ends 10 apart with width 0.5 give tiling 20; Vector2.Distance ignores z.
        _rend.material.mainTextureScale = new Vector2(
            Vector2.Distance(
               _lineRenderer.GetPosition(0), _lineRenderer.GetPosition(_lineRenderer.positionCount - 1))
            / _lineRenderer.widthMultiplier,1);
    }

    void Update()
    {
        _rend.material.mainTextureScale = new Vector2(
            Vector2.Distance(_lineRenderer.GetPosition(0), _lineRenderer.GetPosition(_lineRenderer.positionCount - 1))
            / _lineRenderer.widthMultiplier, 1);
    }
}
