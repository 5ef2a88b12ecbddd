using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using fenladex;
using fenladex.input;
using UnityEngine;

/// <summary>
/// Builds the current level from the level data, turns taps into selections and swipes into
/// rolls of the selected cubers, counts moves and checks the goals.
/// </summary>
public class Game : MonoBehaviour
{
    public LevelInfo CurrentLevel { get; private set; }
    public bool RandomLevel { get; set; }
    public List<Cuber> Cubers = new List<Cuber>();
    public List<Cuber> SelectedCubers = new List<Cuber>();

    public event Action<int> MovesMadeUpdate;

    private const float LiftHeight = 1.5f;
    private const float LiftDuration = 0.25f;

    private readonly List<GameObject> levelObjects = new List<GameObject>();
    private readonly List<Goal> goals = new List<Goal>();
    private int levelIndex;
    private int movesMade;
    private int liftsRunning;
    private bool swiped;
    private bool completed;
    private TouchInputV2 touchInput;

    void Awake()
    {
        Dependencies.Set(this);
    }

    /// <summary>
    /// Waits a frame, so every Start of the scene has run, then plays the first fixed level that
    /// has no saved result, or the last level when all have one.
    /// </summary>
    IEnumerator Start()
    {
        touchInput = Dependencies.Get<TouchInputV2>();
        yield return null;
        LevelManager levels = Dependencies.Get<LevelManager>();
        SavedData savedData = Dependencies.Get<Persistent>().SavedData;
        int index = 0;
        while (index < levels.LevelCount - 1 && savedData.GetResult(levels.GetLevelInfo(index).Id, false) != null)
        {
            index++;
        }
        BuildLevel(index);
    }

    /// <summary>
    /// With RandomLevel the index is a daily slot, whose seed is in RandomLevels.LevelSeeds.
    /// </summary>
    public void BuildLevel(int index)
    {
        levelIndex = index;
        CurrentLevel = RandomLevel
            ? RandomLevels.Generate(RandomLevels.LevelSeeds[index], index)
            : Dependencies.Get<LevelManager>().GetLevelInfo(index);
        MeventDispatcher<Mevent>.Instance.DispatchMevent(new Mevent(Mevent.MeventType.PreLevelBuild));

        foreach (GameObject go in levelObjects)
        {
            Destroy(go);
        }
        levelObjects.Clear();
        Cubers.Clear();
        SelectedCubers.Clear();
        goals.Clear();

        GridObjectMap prefabs = Dependencies.Get<GridObjectMap>();
        LevelGrid.GridEntry[] tiles = CurrentLevel.Grid.Tiles;
        for (int i = 0; i < tiles.Length; i++)
        {
            foreach (GridObjectType type in tiles[i].Entries)
            {
                GameObject go = Instantiate(prefabs.Get(type));
                GridObject gridObj = go.GetComponent<GridObject>();
                gridObj.GridPos = new Int2(i % LevelGrid.GridSize, i / LevelGrid.GridSize);
                gridObj.Type = type;
                gridObj.Game = this;
                go.transform.position = gridObj.WorldPos;
                levelObjects.Add(go);
                Cuber cuber = go.GetComponent<Cuber>();
                if (cuber != null)
                {
                    Cubers.Add(cuber);
                }
                Goal goal = go.GetComponent<Goal>();
                if (goal != null)
                {
                    goals.Add(goal);
                }
            }
        }

        if (Cubers.Count > 0)
        {
            SelectedCubers.Add(Cubers[0]);
        }
        movesMade = 0;
        liftsRunning = 0;
        swiped = false;
        completed = false;
        if (MovesMadeUpdate != null)
        {
            MovesMadeUpdate(movesMade);
        }
        Dependencies.Get<TrackingWrapper>().LogLevel(CurrentLevel.Id);

        Mevent levelStart = new Mevent(Mevent.MeventType.LevelStart);
        levelStart.Level = CurrentLevel;
        MeventDispatcher<Mevent>.Instance.DispatchMevent(levelStart);
    }

    public void ReplayLevel()
    {
        BuildLevel(levelIndex);
    }

    /// <summary>
    /// After the last level comes the first again.
    /// </summary>
    public void NextLevel()
    {
        int count = RandomLevel ? RandomLevels.LevelSeeds.Length : Dependencies.Get<LevelManager>().LevelCount;
        BuildLevel((levelIndex + 1) % count);
    }

    /// <summary>
    /// One world unit per tile; the top of the floor is at y 0.
    /// </summary>
    public Vector3 GridToWorld(int x, int y)
    {
        return new Vector3(x, 0, y);
    }

    /// <summary>
    /// Rows past the end of the level data count as empty.
    /// </summary>
    public bool IsWalkable(int x, int y)
    {
        LevelGrid grid = CurrentLevel.Grid;
        if (x < 0 || y < 0 || x >= LevelGrid.GridSize || x + y * LevelGrid.GridSize >= grid.Tiles.Length)
        {
            return false;
        }
        if (!grid.GetGridEntry(x, y).Entries.Contains(GridObjectType.Brick))
        {
            return false;
        }
        return !Cubers.Exists(c => { return IsAt(c.GridObj, x, y); });
    }

    private static bool IsAt(GridObject gridObj, int x, int y)
    {
        return gridObj.GridPos.X == x && gridObj.GridPos.Y == y;
    }

    /// <summary>
    /// Runs once no cuber rolls any more; the level completes once, when every goal is done.
    /// </summary>
    public void CheckGoals()
    {
        if (completed || Cubers.Exists(c => { return c.IsMoving; }))
        {
            return;
        }
        bool allDone = true;
        foreach (Goal goal in goals)
        {
            GridObject goalObj = goal.GetComponent<GridObject>();
            goal.Done = Cubers.Exists(c => { return c.GridObj.Color == goalObj.Color && IsAt(c.GridObj, goalObj.GridPos.X, goalObj.GridPos.Y) && c.IsColorDown; });
            allDone &= goal.Done;
        }
        if (!allDone)
        {
            return;
        }
        completed = true;
        Mevent levelComplete = new Mevent(Mevent.MeventType.LevelComplete);
        levelComplete.Level = CurrentLevel;
        levelComplete.MovesMade = movesMade;
        levelComplete.Stars = LevelResult.StarCount(CurrentLevel, movesMade);
        MeventDispatcher<Mevent>.Instance.DispatchMevent(levelComplete);
    }

    /// <summary>
    /// Raises the resting cubers for a moment, so the goals under them show.
    /// </summary>
    public void LiftCubers()
    {
        if (liftsRunning > 0)
        {
            return;
        }
        foreach (Cuber cuber in Cubers)
        {
            if (cuber.IsMoving)
            {
                continue;
            }
            Transform t = cuber.transform;
            Vector3 restPos = cuber.GridObj.WorldPos;
            liftsRunning++;
            t.DOLocalMove(restPos + Vector3.up * LiftHeight, LiftDuration).OnComplete(() =>
            {
                t.DOLocalMove(restPos, LiftDuration).SetDelay(LiftDuration * 2).OnComplete(() => liftsRunning--);
            });
        }
    }

    void Update()
    {
        if (CurrentLevel == null || completed || liftsRunning > 0 || Dependencies.Get<Hud>().IsMenuOpen || Cubers.Exists(c => { return c.IsMoving; }))
        {
            return;
        }
        if (touchInput.TouchCount == 0 || touchInput.Touch.Phase != TouchPhase.Ended || touchInput.Touch.StartedOnGui)
        {
            return;
        }
        if (touchInput.Touch.StationaryTapCount > 0)
        {
            Tap(touchInput.Touch.Position);
        }
        else
        {
            Swipe(touchInput.Touch.DistFromStart);
        }
    }

    /// <summary>
    /// Toggles the cuber nearest on screen to the tap, if it is within about a tile of it.
    /// </summary>
    private void Tap(Vector2 screenPos)
    {
        Camera cam = Camera.main;
        Cuber nearest = null;
        float nearestDist = float.MaxValue;
        foreach (Cuber cuber in Cubers)
        {
            Vector3 center = cam.WorldToScreenPoint(cuber.transform.position);
            float tileSize = Vector2.Distance(center, cam.WorldToScreenPoint(cuber.transform.position + Vector3.right));
            float dist = Vector2.Distance(center, screenPos);
            if (dist < tileSize && dist < nearestDist)
            {
                nearest = cuber;
                nearestDist = dist;
            }
        }
        if (nearest == null)
        {
            return;
        }
        if (!SelectedCubers.Remove(nearest))
        {
            SelectedCubers.Add(nearest);
        }
        Dependencies.Get<TutorialManager>().SelectionMade();
    }

    /// <summary>
    /// Screen up is grid y+. The front-most cubers roll first, so a line of them moves together.
    /// </summary>
    private void Swipe(Vector2 delta)
    {
        int dirX = 0;
        int dirY = 0;
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            dirX = delta.x > 0 ? 1 : -1;
        }
        else
        {
            dirY = delta.y > 0 ? 1 : -1;
        }
        if (!swiped)
        {
            swiped = true;
            MeventDispatcher<Mevent>.Instance.DispatchMevent(new Mevent(Mevent.MeventType.FirstSwipe));
        }

        bool moved = false;
        List<Cuber> frontFirst = new List<Cuber>(SelectedCubers);
        frontFirst.Sort((a, b) => { return (b.GridObj.GridPos.X - a.GridObj.GridPos.X) * dirX + (b.GridObj.GridPos.Y - a.GridObj.GridPos.Y) * dirY; });
        foreach (Cuber cuber in frontFirst)
        {
            moved |= cuber.Move(dirX, dirY);
        }
        if (moved)
        {
            movesMade++;
            if (MovesMadeUpdate != null)
            {
                MovesMadeUpdate(movesMade);
            }
        }
    }
}
