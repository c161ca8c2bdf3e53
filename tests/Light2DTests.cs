/*
 * Drives the Light2D ray caster against real box and circle colliders and checks how many outline
 * points it returns and where they fall. Each case places one obstacle, casts a radius-10 light
 * from the origin, and counts points as three base rays plus three for each corner, edge crossing
 * or tangent point the obstacle adds. The engine's object list is static, so tests clear it and
 * never run in parallel.
 */
using System.Collections.Generic;
using System.Linq;
using Light2D;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Light2DTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so every test starts from an empty scene.
    /// </summary>
    public Light2DTests() => Engine.Clear();

    // A full-circle light of radius 10 at the origin with three rays, at -180, 0 and 180 degrees.
    static IList<Vector2> Cast()
    {
        var light = new GameObject("light");
        var lightRadius = new Light2DRadius();
        lightRadius.Init(light.transform, new Sprite(), 10);
        return new Light2DRaycast().Raycast(light.transform, new Light2DProperties { resolution = 3 }, lightRadius);
    }

    /// <summary>
    /// The collider is added to a new object at (x, y), and the callback sizes it there.
    /// </summary>
    static void Place<T>(float x, float y, System.Action<T> shape) where T : Collider2D, new()
    {
        var obstacle = new GameObject("obstacle");
        obstacle.transform.position = new Vector3(x, y, 0);
        shape(obstacle.AddComponent<T>());
    }

    [Fact]
    public void SettersClampToTheirRanges()
    {
        // Radius -5 rises to 0, angle 400 falls to 360, resolution 1 rises to 3, and rotation 90
        // is already in range.
        var properties = new Light2DProperties { radius = -5, angle = 400, rotation = 90, resolution = 1 };

        Assert.Equal((0f, 360f, 90f, 3), (properties.radius, properties.angle, properties.rotation, properties.resolution));
    }

    [Fact]
    public void WorldRadiusTakesTheParentsLargerScaleFactorAsAPositiveOne()
    {
        var parent = new GameObject("parent");
        var light = new GameObject("light");
        Assert.Equal(5f, Light2DRadius.GetWorldRadius(light.transform, 5));
        light.transform.parent = parent.transform;
        parent.transform.localScale = new Vector3(2, 1, 1);
        // A parent scale of (2, 1) gives 5 × 2 = 10.
        Assert.Equal(10f, Light2DRadius.GetWorldRadius(light.transform, 5));
        parent.transform.localScale = new Vector3(1, -3, 1);
        // A parent scale of (1, -3) gives 5 × |-3| = 15, since the larger absolute factor wins.
        Assert.Equal(15f, Light2DRadius.GetWorldRadius(light.transform, 5));
    }

    [Fact]
    public void BoxCornersInRangeAddEdgeRaysAndCastAShadow()
    {
        // The box spans x 2.5 to 3.5 and y -0.5 to 0.5, so all four corners lie within radius 10.
        Place<BoxCollider2D>(3, 0, box => box.size = Vector2.one);

        var outline = Cast();

        Assert.Equal(3 + 4 * 3, outline.Count);
        // The 0-degree ray stops at the box's near face, x = 2.5.
        Assert.Contains(outline, p => Mathf.Abs(p.x - 2.5f) < 1e-4f && Mathf.Abs(p.y) < 1e-4f);
    }

    [Fact]
    public void BoxEdgesAddTheirCrossingsOfTheLightsCircle()
    {
        // No corner is in range; each long edge crosses the circle twice.
        Place<BoxCollider2D>(0, 5, box => box.size = new Vector2(30, 1));
        Assert.Equal(3 + 4 * 3, Cast().Count);

        // Two corners in range, and each long edge crosses once.
        Engine.Clear();
        // The box spans x 9 to 11 and y -1 to 1. Corners (9, ±1) are about 9.06 away and in range,
        // while (11, ±1) are out, and edges y = ±1 meet the circle at x = √99.
        Place<BoxCollider2D>(10, 0, box => box.size = new Vector2(2, 2));
        var outline = Cast();
        Assert.Equal(3 + 4 * 3, outline.Count);
        var crossing = Mathf.Atan2(1, Mathf.Sqrt(99));
        Assert.Contains(outline, p => Mathf.Abs(Mathf.Atan2(p.y, p.x) - crossing) < 1e-5f);
    }

    [Fact]
    public void CircleAddsItsTangentPointsOnlyWhenBothAreInRange()
    {
        // The tangent length is √(9.5² − 1) ≈ 9.45, under 10, so two tangent points add 2 × 3
        // rays.
        Place<CircleCollider2D>(9.5f, 0, circle => circle.radius = 1);
        Assert.Equal(3 + 2 * 3, Cast().Count);

        // In the light's reach, but its tangent points lie beyond it.
        Engine.Clear();
        // The tangent length is √(10.5² − 1) ≈ 10.45, beyond 10, so only the three base rays
        // remain.
        Place<CircleCollider2D>(10.5f, 0, circle => circle.radius = 1);
        Assert.Equal(3, Cast().Count);

        // The light inside the circle.
        Engine.Clear();
        Place<CircleCollider2D>(1, 0, circle => circle.radius = 2);
        // A light inside a collider returns every point at the origin.
        Assert.All(Cast(), p => Assert.Equal(0f, p.magnitude));
    }
}
