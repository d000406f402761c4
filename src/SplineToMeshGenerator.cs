/*
 * Samples a Bezier spline into a 2D strip mesh in this object's local space. Each sample yields a
 * vertex on the curve and a matching vertex on a horizontal base line, and consecutive pairs are
 * joined into quads. The mesh also gets UVs and a flat vertex color, and an edge collider traces
 * the curve. The anchor width is passed to an optional SceneryElement, and each listed sub-mesh is
 * then regenerated.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
[RequireComponent (typeof (EdgeCollider2D))]

public class SplineToMeshGenerator : MonoBehaviour {

    /// <summary>
    /// Needs two or more: 2 gives a single quad, and anything below makes the triangle array size
    /// negative.
    /// </summary>
    public int samples = 40;
    /// <summary>
    /// Absolute local Y of the base line; when yBaseIsOffset is set, it is a distance below the
    /// lowest anchor and its sign is ignored.
    /// </summary>
    public float yBase = 15.0f;
    public bool yBaseIsOffset = false;
    /// <summary>
    /// When set, UVs are raw local distances from the left anchor and from the base line instead of
    /// 0..1, so texture scale follows mesh size.
    /// </summary>
    public bool uvProportional = false;

    public BezierSpline spline;

    // for secondary layers in parallax
    public SplineToMeshGenerator[] subMeshes;

    public Color color;

    public List<Vector3> points = new List<Vector3>();
    public Mesh mesh;

    public void GenerateMesh() 
    {
        points.Clear();

        // Search control points for min/max values in X and Y-Axis to setup UVs accordingly
        List<Vector3> controlPoints = new List<Vector3>();
        // Takes every third control point, so the bounds come from these points only and not from
        // the sampled curve.
        for (int i = 0; i < spline.controlPointCount; i+=3) {
            controlPoints.Add(transform.InverseTransformPoint( spline.GetControlPoint(i) ));
        }

        // find most left and most right control point
        controlPoints.Sort( (Vector3 x, Vector3 y) => { return x.x.CompareTo(y.x); });
        float minX = controlPoints[0].x;
        float maxX = controlPoints[controlPoints.Count-1].x;

        // find highes and lowest control point
        controlPoints.Sort( (Vector3 x, Vector3 y) => { return x.y.CompareTo(y.y); });
        float minY = controlPoints[0].y;
        float maxY = controlPoints[controlPoints.Count-1].y;

        List<Vector3> edgePoints = new List<Vector3>();

        // calculate points on curve using given sample count
        for (int i = 0; i < samples; i++) {
            // Maps i onto 0..1 inclusive; with 40 samples, i = 39 gives 39/39 = 1, the end of the
            // spline.
            float progress = i / (samples-1.0f);
            Vector3 pointOnCurve = transform.InverseTransformPoint(spline.GetPoint(progress));

            float yBaseFinal = yBase;
            if (yBaseIsOffset) {
                yBaseFinal = minY - Mathf.Abs(yBase);
            }

            Vector3 pointOnYBase = new Vector3(pointOnCurve.x, yBaseFinal, 0);

            // Even indices are base points and odd indices are curve points; the UV and triangle
            // code depends on this interleaving.
            points.Add(pointOnYBase);
            points.Add(pointOnCurve);
            edgePoints.Add(pointOnCurve);
        }

        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "ProceduralMesh";
        mesh.vertices = points.ToArray ();

        // assign uvs
        Vector2[] uvs = new Vector2[points.Count];
        for (int i = 0; i < uvs.Length; i++)
        {
            // With minX 0, maxX 10 and x 5 this gives 0.5; curve points beyond the anchors fall
            // outside 0..1.
            float uvx = (points[i].x - minX) / (maxX - minX);
            float uvy = i % 2 == 0 ? 0f : 1f;

            if (uvProportional) {
                uvx = points[i].x - minX;
                float yBaseFinal = yBaseIsOffset ? minY - Mathf.Abs(yBase) : yBase;
                uvy = points[i].y - yBaseFinal;
            }

            uvs[i] = new Vector2(uvx, uvy);
        }

        mesh.uv = uvs;

        // Each pair of adjacent samples forms one quad of two triangles, six indices each; with 40
        // samples there are 80 points and 80/2*6-6 = 234 indices.
        int [] trianglesArray = new int[points.Count/2 * 6 - 6];
        for(int i1 = 0, i2 = 0; i1 < trianglesArray.Length; i1+=6, i2 += 2)
        {
            // The first triangle is base i, curve i, base i+1 and the second is base i+1, curve i,
            // curve i+1, for example 0,1,2 and then 2,1,3.
            trianglesArray [i1 + 0] = i2 + 0;
            trianglesArray [i1 + 1] = i2 + 1;
            trianglesArray [i1 + 2] = i2 + 2;

            trianglesArray [i1 + 3] = i2 + 2;
            trianglesArray [i1 + 4] = i2 + 1;
            trianglesArray [i1 + 5] = i2 + 3;
        }

        mesh.triangles = trianglesArray;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        // update Edge Collider 2D
        EdgeCollider2D edgeCollider = GetComponent<EdgeCollider2D>();
        // The collider follows only the curve samples, with Z dropped.
        edgeCollider.points = edgePoints.Select(arg => new Vector2(arg.x, arg.y)).ToArray();

        // Must come after the vertices are assigned, since the color array is sized from
        // vertexCount.
        SetColor();

        SetSceneryWidth(Mathf.Abs(maxX-minX));

        UpdateSubMeshes();
    }

    /// <summary>
    /// Paints every vertex with the single color field; it can recolor on its own, but only after a
    /// mesh has been generated.
    /// </summary>
    public void SetColor()
    {
        Color[] myColors = new Color[mesh.vertexCount];
		for (int i = 0; i < myColors.Length; i++)
        {
            myColors [i] = color;
        }
		mesh.colors = myColors;
    }


    private void SetSceneryWidth(float width) {
        var sceneryElement = GetComponent<SceneryElement>();
        if (sceneryElement != null) 
        {
            sceneryElement.width = width;
        }
    }

    /// <summary>
    /// Each sub-mesh runs its own full GenerateMesh, which in turn rebuilds that sub-mesh's own
    /// subMeshes.
    /// </summary>
    private void UpdateSubMeshes() 
    {
        if (subMeshes != null) 
        {
            foreach (var submesh in subMeshes) {
                submesh.GenerateMesh();
            }
        }
    }

}
