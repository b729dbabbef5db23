/*
 * Tests MarchingSquares outlines and GAF custom resource delegates. WalkPerimeter returns the
 * corner points around the tiles, and PixelOutline returns the cells bordering them, diagonals
 * included. A single tile gives 4 corners and 8 cells; a 1×3 row gives 8 corners and 12 cells.
 * Load and LoadStatic record in s_Requested which of them a delegate creator called.
 */
using System;
using System.Linq;
using GAF.Core;
using GAFInternal.Assets;
using GAFInternal.Core;
using UnityEngine;
using Xunit;

public class OutlineTests
{
    static MarchingSquares Shape(params (int x, int y)[] tiles)
    {
        var squares = new MarchingSquares();
        foreach (var t in tiles) squares.AddTile(new Vector2(t.x, t.y));
        return squares;
    }

    [Fact]
    public void PerimeterAndOutlineGoRoundTheWholeShape()
    {
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) }, Shape((0, 0)).WalkPerimeter());
        Assert.Equal(8, Shape((0, 0)).PixelOutline().Count);
        Assert.Equal(8, Shape((0, 0), (1, 0), (2, 0)).WalkPerimeter().Count);
        Assert.Equal(12, Shape((0, 0), (1, 0), (2, 0)).PixelOutline().Count);
        Assert.Equal(12, Shape((0, 0), (1, 0), (0, 1), (1, 1)).PixelOutline().Count);

        var l = Shape((0, 0), (0, 1), (1, 1));
        var outline = l.PixelOutline();
        Assert.Equal(8, l.WalkPerimeter().Count);
        Assert.Equal(12, outline.Count);
        Assert.Contains(new Vector2(1, 0), outline);
        Assert.DoesNotContain(new Vector2(2, -1), outline);
        // The L shape's 4×4 bounding box minus 3 tiles and the unreached corner (2,-1) leaves 12
        // cells, none of them tiles.
        Assert.True(outline.All(p => !l.tiles.ContainsKey(p)));
    }

    public static string s_Requested;

    public GAFTexturesResourceInternal Load(string name)
    {
        s_Requested = "object " + name;
        return new GAFTexturesResourceInternal();
    }

    public static GAFTexturesResourceInternal LoadStatic(string name)
    {
        s_Requested = "static " + name;
        return new GAFTexturesResourceInternal();
    }

    [Fact]
    public void InitFillsBothCreatorSlots()
    {
        // Init is expected to set both creators; the instance one binds to this object's Load, and
        // the static one takes the type's assembly-qualified name.
        GAFCustomDelegateCreator.Init();
        Assert.NotNull(GAFCustomResourceDelegate.DelegateCreator(this, "Load")("hero"));
        Assert.Equal("object hero", s_Requested);
        GAFCustomResourceDelegate.StaticDelegateCreator(typeof(OutlineTests).AssemblyQualifiedName, "LoadStatic")("tree");
        Assert.Equal("static tree", s_Requested);
    }
}
