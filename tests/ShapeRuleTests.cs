/*
 * Checks ShapeManager's swipe matching by queuing one named shape as the next expected shape and
 * asking CheckingTheShape whether a list of swipe directions matches it.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using D = ShapeManager.direction;

public class ShapeRuleTests
{
    static bool Matches(string shape, params D[] swipe)
    {
        lock (SavedProgress.Gate)
        {
            ShapeManager shapes = new GameObject("Shapes").AddComponent<ShapeManager>();
            var queue = (List<int>)typeof(ShapeManager).GetField("_nextShape", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shapes);
            // The shape goes into the private _nextShape queue by its index in _ShapeNames, so a
            // name missing from that array would queue -1.
            queue.Add(System.Array.IndexOf(ShapeManager._ShapeNames, shape));
            return shapes.CheckingTheShape(new List<D>(swipe), new List<GridCell>());
        }
    }

    [Fact]
    public void ASquareMustCloseOnItsFourthStep()
    {
        Assert.True(Matches("Square", D.right, D.down, D.left, D.up));
        Assert.True(Matches("Square", D.right, D.down, D.left));
        Assert.False(Matches("Square", D.right, D.down, D.left, D.left));
    }
}
