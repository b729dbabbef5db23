/*
 * Traces the outer border of a set of filled grid cells and returns the empty cells that touch
 * that border. Callers fill the set with AddTile, which also tracks the start cell. WalkPerimeter
 * then moves from corner to corner with Step, which reads the 2x2 cells around a corner to pick
 * the next direction, and PixelOutline turns the visited corners into the empty cells around them.
 * Step keeps the last direction in fields, so a walk must run in order from its start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Object = UnityEngine.Object;

public class MarchingSquares {

    /// <summary>
    /// Acts as a set: IsPixelSolid only checks that a key is present, and AddTile always stores
    /// true.
    /// </summary>
    public Dictionary<Vector2, bool> tiles;
    public bool finished;
    /// <summary>
    /// Starts at float.MaxValue, so the first added tile always replaces it; later tiles replace it
    /// only when both coordinates are strictly smaller.
    /// </summary>
    public Vector2 topLeft;

    /// <summary>
    /// Up lowers y and Down raises it, as WalkPerimeter applies them.
    /// </summary>
    private enum Dir {
        None = 0,
        Up = 1,
        Left = 2,
        Down = 3,
        Right = 4
    }

    /// <summary>
    /// Holds next from the step before; only the diagonal cases 6 and 9 read it.
    /// </summary>
    private Dir prev;
    private Dir next;

    public MarchingSquares() {
        this.tiles = new Dictionary<Vector2, bool>();
        this.topLeft = new Vector2(float.MaxValue, float.MaxValue);
    }

    public void AddTile(Vector2 v) {
        this.tiles[v] = true;

        if (v.x < this.topLeft.x && v.y < this.topLeft.y) {
            this.topLeft = v;
        }
    }

    private bool IsPixelSolid(Vector2 v) {
        if (this.tiles.ContainsKey(v)) return true;
        return false;
    }

    /// <summary>
    /// Reads the four cells meeting at corner (x, y) into a mask: 1 is up-left, 2 up-right, 4
    /// down-left and 8 down-right. Masks 0 and 15 give None.
    /// </summary>
    private void Step(int x, int y) {
        bool upleft = IsPixelSolid(new Vector2(x - 1, y - 1));
        bool upright = IsPixelSolid(new Vector2(x, y - 1));
        bool downleft = IsPixelSolid(new Vector2(x - 1, y));
        bool downright = IsPixelSolid(new Vector2(x, y));

        this.prev = this.next;

        int state = 0;
        if (upleft) state |= 1;
        if (upright) state |= 2;
        if (downleft) state |= 4;
        if (downright) state |= 8;
        switch (state) {
            case 1:
                this.next = Dir.Up;
                break;
            case 2:
                this.next = Dir.Right;
                break;
            case 3:
                this.next = Dir.Right;
                break;
            case 4:
                this.next = Dir.Left;
                break;
            case 5:
                this.next = Dir.Up;
                break;
            case 6:
                // Only up-right and down-left are filled, so the direction the walk arrived from
                // picks the way through.
                this.next = (prev == Dir.Up ? Dir.Left : Dir.Right);
                break;
            case 7:
                this.next = Dir.Right;
                break;
            case 8:
                this.next = Dir.Down;
                break;
            case 9:
                this.next = prev == Dir.Right ? Dir.Up : Dir.Down;
                break;
            case 10:
                this.next = Dir.Down;
                break;
            case 11:
                this.next = Dir.Down;
                break;
            case 12:
                this.next = Dir.Left;
                break;
            case 13:
                this.next = Dir.Up;
                break;
            case 14:
                this.next = Dir.Left;
                break;
            default:
                this.next = Dir.None;
                break;
        }
    }

    /// <summary>
    /// With one tile at (0,0), the masks are 8, 2, 1 and 4, so the walk goes down, right, up and
    /// left and returns (0,0), (0,1), (1,1), (1,0).
    /// </summary>
    public List<Vector2> WalkPerimeter() {
        List<Vector2> pixels = new List<Vector2>();
        int x = (int)this.topLeft.x;
        int y = (int)this.topLeft.y;

        int startX = x;
        int startY = y;

        int breakCount = this.tiles.Count * 4;

        do {
            this.Step(x, y);

            pixels.Add(new Vector2(x, y));

            switch (this.next) {
                case Dir.Up:
                    --y;
                    break;
                case Dir.Left:
                    --x;
                    break;
                case Dir.Down:
                    ++y;
                    break;
                case Dir.Right:
                    ++x;
                    break;
            }

            // A whole perimeter takes at most four steps a tile. The walk ends after 4 x tiles.Count
            // + 2 steps even if the start corner is never reached, for example when next is None.
            if (breakCount-- < 0) break; // wtf??? no idea why i need this?!??
        } while (x != startX || y != startY);
        return pixels;
    }

    /// <summary>
    /// Collects, for each visited corner, the cells around it that are not in tiles; the dictionary
    /// drops duplicates. One tile at (0,0) gives the eight cells around it.
    /// </summary>
    public List<Vector2> PixelOutline() {
        List<Vector2> pixels = WalkPerimeter();
        Dictionary<Vector2, bool> outline = new Dictionary<Vector2, bool>();

        foreach (var p in pixels) {
            foreach (var d in SURROUND) {
                var n = p + d;
                if (!this.tiles.ContainsKey(n)) {
                    outline[n] = true;
                }
            }
        }

        this.finished = true;
        return outline.Keys.ToList();
    }

    /// <summary>
    /// These are the offsets from corner (x, y) to the four cells that meet there, the same cells
    /// Step reads.
    /// </summary>
    static public List<Vector2> SURROUND = new List<Vector2>() {
        new Vector2(-1, -1),
        new Vector2(0, -1),
        new Vector2(0, 0),
        new Vector2(-1, 0),
    };

}
