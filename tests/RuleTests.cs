/*
 * Checks the project's geometry helpers in Util with small hand-worked cases and no scene. The
 * cases cover point-in-outline tests, segment crossings, turning a vector about Y, and placing a
 * camera on a circle. Only the camera test calls Engine.Reset and builds a GameObject.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The project's own rules that need no stage.</summary>
public class RuleTests
{
    /// <summary>
    /// Two-by-two square, closed by repeating its first point at the end.
    /// </summary>
    static readonly Vector2[] square = { new Vector2(0, 0), new Vector2(0, 2), new Vector2(2, 2), new Vector2(2, 0), new Vector2(0, 0) };

    [Fact]
    public void IsInnerCountsCrossingsOfTheClosedOutline()
    {
        Assert.True(Util.isInner(square, new Vector2(1, 1)));
        Assert.False(Util.isInner(square, new Vector2(3, 1)));
        Assert.False(Util.isInner(square, new Vector2(-1, 1)));
        // A point level with a vertex is counted once, not twice.
        Assert.True(Util.isInner(square, new Vector2(1, 0)));
        // A point on the top edge counts as outside, while one on the bottom edge counts as
        // inside.
        Assert.False(Util.isInner(square, new Vector2(1, 2)));
    }

    [Fact]
    public void LineCrossGivesThePointInsideBothSegmentsElseZero()
    {
        Vector2 cross = Util.getLineCrossPos(new Vector2(0, 0), new Vector2(4, 4), new Vector2(0, 4), new Vector2(4, 0));
        Assert.Equal(2f, cross.x, 4);
        Assert.Equal(2f, cross.y, 4);
        // Index 2 is the fraction along the first segment: the crossing at x = 1 on a segment of
        // length 4 gives 0.25.
        Assert.Equal(0.25f, Util.getLineCross(new Vector2(0, 0), new Vector2(4, 0), new Vector2(1, -1), new Vector2(1, 1))[2], 4);
        // Segments that would cross only when extended, and parallel ones, give (0, 0).
        Vector2 none = Util.getLineCrossPos(new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 4), new Vector2(4, 0));
        Assert.Equal(Vector2.zero, none);
        // Parallel segments give an empty array rather than a point.
        Assert.Empty(Util.getLineCross(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1)));
    }

    [Fact]
    public void AddRotateYTurnsAboutYAndKeepsY()
    {
        // Turning 90 degrees sends +x to +z, and y is left unchanged.
        Vector3 v = Util.addRotateY(new Vector3(1, 0.5f, 0), 90f);
        Assert.Equal(0f, v.x, 4);
        Assert.Equal(0.5f, v.y, 4);
        Assert.Equal(1f, v.z, 4);
    }

    [Fact]
    public void AroundToXZPutsTheCameraOnTheCircleFacingTheCentre()
    {
        Engine.Reset();
        Camera cam = new GameObject("cam").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0.7f, 0);
        Vector3 centre = new Vector3(2, 0, -1);
        Util.aroundToXZ(cam, 30f, 1.5f, centre);
        Vector3 pos = cam.transform.position;
        // 30 degrees is PI/6, so the camera sits at the centre plus 1.5 times (cos, sin) on XZ, at
        // its old height.
        Assert.Equal(2f + 1.5f * Mathf.Cos(Mathf.PI / 6), pos.x, 4);
        Assert.Equal(0.7f, pos.y, 4);
        Assert.Equal(-1f + 1.5f * Mathf.Sin(Mathf.PI / 6), pos.z, 4);
        // Only the horizontal parts of the camera's forward are compared with the direction to the
        // centre.
        Vector3 forward = cam.transform.rotation * new Vector3(0, 0, 1);
        Vector3 toCentre = new Vector3(centre.x - pos.x, 0, centre.z - pos.z).normalized;
        Assert.Equal(toCentre.x, forward.x, 3);
        Assert.Equal(toCentre.z, forward.z, 3);
    }
}
