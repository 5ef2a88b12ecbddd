/*
 * Holds an object's place on the level grid: its cell, object type, owning game and color. These
 * runtime fields are NonSerialized, so Unity does not save them with the scene or prefab. At Start
 * the type is mapped to a color, with the Cuber, one-sided Cuber and Goal variants of a color
 * sharing one ColorType. WorldPos converts the cell through the game and adds a per-prefab offset.
 */
using System;
using UnityEngine;

public class GridObject : MonoBehaviour {
    [NonSerialized]
    public Int2 GridPos;

    [NonSerialized]
    public GridObjectType Type;

    [NonSerialized]
    public Game Game;

    [NonSerialized]
    public ColorType Color;

    public Vector3 PosOffset;

    private void Start() {
        // Types outside these four groups leave Color at its default value.
        switch (Type) {
            case GridObjectType.CuberRed:
            case GridObjectType.CuberRedOneSided:
            case GridObjectType.GoalRed:
                Color = ColorType.Red;
                break;
            case GridObjectType.CuberGreen:
            case GridObjectType.CuberGreenOneSided:
            case GridObjectType.GoalGreen:
                Color = ColorType.Green;
                break;
            case GridObjectType.CuberBlue:
            case GridObjectType.CuberBlueOneSided:
            case GridObjectType.GoalBlue:
                Color = ColorType.Blue;
                break;
            case GridObjectType.CuberYellow:
            case GridObjectType.CuberYellowOneSided:
            case GridObjectType.GoalYellow:
                Color = ColorType.Yellow;
                break;
        }
    }

    public Vector3 WorldPos {
        get {
            return Game.GridToWorld(GridPos.X, GridPos.Y) + PosOffset;
        }
    }
}
