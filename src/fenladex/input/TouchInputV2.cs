/*
 * Unified touch and mouse input that rebuilds an array of TouchPoint2 records each frame, read
 * through Touch, GetTouch and TouchCount. On touch-capable devices each touch is augmented with
 * its start position, whether it began over UI, how long it has stayed still, and on release a
 * count of repeated taps at that spot. Without touch support the left mouse button becomes finger
 * 0, and Left Alt adds a mirrored second pointer. Pixel thresholds come from inch settings times
 * screen DPI. Per-finger dictionaries carry state between frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace fenladex.input {
    /// <summary>
    /// One pointer's state for one frame; StartedPos, StartedOnGui, IsLongTap and
    /// StationaryTapCount come from state TouchInputV2 keeps across frames.
    /// </summary>
    public struct TouchPoint2 {
        public Vector2 Position;
        public Vector2 StartedPos;
        public TouchPhase Phase;
        public float DeltaTime;
        public int FingerId;
        public bool IsOverGui;
        public bool StartedOnGui;
        public int TapCount;
        public int StationaryTapCount;
        public bool IsLongTap;

        /// <summary>
        /// Offset since the pointer went down, e.g. a start of (100,100) and a current position of
        /// (130,90) give (30,-10).
        /// </summary>
        public Vector2 DistFromStart {
            get {
                return Position - StartedPos;
            }
        }
    }

    public class TouchInputV2 : MonoBehaviour {
        private Vector2 lastMousePos;
        /// <summary>
        /// If Screen.dpi reports 0, both limits are 0, so no pointer ever counts as still or as a
        /// tap.
        /// </summary>
        private float movedLimit;
        private float tapLimit;

        [SerializeField]
        private float LongTapLimit = 1.2f;
        [SerializeField]
        private float StationaryTapTime = 0.5f;
        [SerializeField]
        private float MovedLimitInches = 0.1f;
        [SerializeField]
        private float TapLimitInches = 0.2f;

        /// <summary>
        /// Keyed by finger id; touch entries live from the first frame a finger is seen until it
        /// ends.
        /// </summary>
        private Dictionary<int, Vector2> downAt = new Dictionary<int, Vector2>();
        private Dictionary<int, bool> startedOnGui = new Dictionary<int, bool>();
        private Dictionary<int, float> stationaryTime = new Dictionary<int, float>();

        /// <summary>
        /// Recent tap history; stale entries are pruned during later lookups.
        /// </summary>
        private List<Tap> lastTaps = new List<Tap>();

        private struct Tap {
            public Vector2 Pos;
            public float Time;
            public Tap(float time, Vector2 pos) {
                Time = time;
                Pos = pos;
            }
        }

        /// <summary>
        /// Ten slots; touch slot i mirrors the device's i-th touch this frame.
        /// </summary>
        private TouchPoint2[] touches = new TouchPoint2[10];

        private void Awake() {
            // e.g. at 320 dpi, 0.1 in gives a 32-pixel move limit and 0.2 in gives a 64-pixel tap
            // radius.
            movedLimit = Screen.dpi * MovedLimitInches;
            tapLimit = Screen.dpi * TapLimitInches;

            Dependencies.Set(this);
        }

        /// <summary>
        /// Disabling stops Update and reports zero touches; stored per-finger state and array
        /// contents remain.
        /// </summary>
        public void Enable(bool enable) {
            enabled = enable;
            if (!enabled) {
                TouchCount = 0;
            }
        }

        /// <summary>
        /// Walks the history newest first, chaining: a past tap counts when it lies within the tap
        /// radius of this position and less than StationaryTapTime before the last counted tap.
        /// Taps at 0.0, 0.4 and 0.8 s on one spot give 3 at 0.8 s, since each gap of 0.4 is under
        /// 0.5; the new tap is then recorded.
        /// </summary>
        private int GetStationaryTapCount(Vector2 tapPos) {
            // Determine if the tapping finger has tapped before in the same location
            int count = 1;
            float time = Time.time;
            float origTime = time;
            for (int i = lastTaps.Count - 1; i >= 0; i--) {
                Tap tap = lastTaps[i];
                if ((tap.Pos - tapPos).sqrMagnitude < tapLimit * tapLimit &&
                    time - tap.Time < StationaryTapTime) {
                    count++;
                    time = tap.Time;
                } else if (origTime - tap.Time > 2f) {
                    lastTaps.RemoveAt(i);
                }
            }
            lastTaps.Add(new Tap(Time.time, tapPos));
            return count;
        }

        private void Update() {
            // Touch-capable devices always take this branch, even with no finger down, so the
            // mouse is not read there.
            if (HasTouch) {
                TouchCount = Input.touchCount;
                for (int i = 0; i < Input.touchCount; i++) {
                    Touch touch = Input.GetTouch(i);
                    TouchPoint2 p = new TouchPoint2();
                    p.Position = touch.position;
                    p.Phase = touch.phase;
                    p.FingerId = touch.fingerId;
                    p.TapCount = touch.tapCount;
                    p.DeltaTime = touch.deltaTime;
                    p.IsOverGui = EventSystem.current.IsPointerOverGameObject(p.FingerId);
                    if (p.Phase == TouchPhase.Began || !downAt.ContainsKey(p.FingerId)) {
                        // Start position and GUI flag live per finger id from Began, or from the
                        // first frame a finger is seen (e.g. already down when enabled), until Ended.
                        downAt[p.FingerId] = p.Position;
                        startedOnGui[p.FingerId] = p.IsOverGui;
                        stationaryTime[p.FingerId] = 0;
                    }
                    // Still time resets on Began or Moved, and otherwise grows in unscaled seconds
                    // only while the finger stays within movedLimit of where it went down.
                    if (p.Phase == TouchPhase.Began || p.Phase == TouchPhase.Moved) {
                        stationaryTime[p.FingerId] = 0;
                    } else {
                        if (Vector2.Distance(downAt[p.FingerId], p.Position) < movedLimit) {
                            stationaryTime[p.FingerId] += Time.unscaledDeltaTime;
                        }
                    }
                    p.StartedPos = downAt[p.FingerId];
                    p.StartedOnGui = startedOnGui[p.FingerId];
                    // With LongTapLimit 1.2, a finger held still for 1.3 s reports IsLongTap on
                    // each frame until it moves.
                    p.IsLongTap = stationaryTime[p.FingerId] > LongTapLimit;
                    // A release within tapLimit of the start gets a tap count, then the finger's
                    // stored state is dropped so its next touch starts fresh.
                    if (p.Phase == TouchPhase.Ended) {
                        if (Vector2.Distance(downAt[p.FingerId], p.Position) < tapLimit) {
                            p.StationaryTapCount = GetStationaryTapCount(p.Position);
                        }
                        downAt.Remove(p.FingerId);
                        startedOnGui.Remove(p.FingerId);
                        stationaryTime.Remove(p.FingerId);
                    }
                    // The slot follows the device's touch order for this frame, not the finger id.
                    touches[i] = p;
                }
            } else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
                TouchPoint2 p = new TouchPoint2();
                p.Position = Input.mousePosition;
                p.FingerId = 0;
                p.DeltaTime = Time.deltaTime;
                p.IsOverGui = EventSystem.current.IsPointerOverGameObject();
                // Mouse phase compares against last frame's mouse position; touches use the phase
                // the device reports.
                if (Vector2.Distance(lastMousePos, p.Position) > movedLimit) {
                    p.Phase = TouchPhase.Moved;
                } else {
                    p.Phase = TouchPhase.Stationary;
                }
                // A button already held when first seen (e.g. when enabled) begins here.
                if (Input.GetMouseButtonDown(0) || !downAt.ContainsKey(p.FingerId)) {
                    p.Phase = TouchPhase.Began;
                    downAt[p.FingerId] = p.Position;
                    startedOnGui[p.FingerId] = p.IsOverGui;
                } else if (Input.GetMouseButtonUp(0)) {
                    p.Phase = TouchPhase.Ended;
                    if (Vector2.Distance(downAt[p.FingerId], p.Position) < tapLimit) {
                        p.StationaryTapCount = GetStationaryTapCount(p.Position);
                    }
                }
                p.StartedPos = downAt[p.FingerId];
                if (p.Phase == TouchPhase.Began || p.Phase == TouchPhase.Moved) {
                    stationaryTime[p.FingerId] = 0;
                } else {
                    if (Vector2.Distance(downAt[p.FingerId], p.Position) < movedLimit) {
                        stationaryTime[p.FingerId] += Time.unscaledDeltaTime;
                    }
                }
                p.StartedOnGui = startedOnGui[p.FingerId];
                p.IsLongTap = stationaryTime[p.FingerId] > LongTapLimit;

                // Left Alt mirrors the pointer through the screen center, e.g. on a 1000x800
                // screen the mouse at (700,500) gives (300,300).
                bool multi = Input.GetKey(KeyCode.LeftAlt);
                TouchCount = multi ? 2 : 1;

                lastMousePos = p.Position;

                if (multi) {
                    TouchPoint2 m = new TouchPoint2();
                    Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
                    m.Position = -(p.Position - center) + center;
                    m.FingerId = p.FingerId + 1;
                    // The mirrored pointer copies only position, id, phase and GUI flag; its start
                    // position and tap fields keep default values.
                    m.Phase = p.Phase;
                    m.IsOverGui = p.IsOverGui;
                    touches[1] = m;
                }

                touches[0] = p;
            } else {
                // With nothing pressed, no pointers are reported and the mouse's start position
                // and GUI flag are forgotten.
                TouchCount = 0;
                downAt.Clear();
                startedOnGui.Clear();
            }
        }

        /// <summary>
        /// Returns slot 0 without checking TouchCount, so it can still hold the last pointer after
        /// release.
        /// </summary>
        public TouchPoint2 Touch {
            get { return touches[0]; }
        }

        /// <summary>
        /// Reports device support for touch, not whether a finger is down.
        /// </summary>
        public bool HasTouch {
            get {
                return Input.touchSupported;
            }
        }

        /// <summary>
        /// Throws for any index at or past TouchCount; negative indices are left to the array's own
        /// bounds check.
        /// </summary>
        public TouchPoint2 GetTouch(int index) {
            if (index >= TouchCount) {
                throw new System.Exception("Index out of bounds " + index);
            }
            return touches[index];
        }

        public int TouchCount {
            get;
            private set;
        }
    }
}
