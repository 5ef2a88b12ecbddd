/*
 * A colored cube on the level grid that moves by tipping over one of its bottom edges. At start it
 * applies the material and symbol mesh mapped to its GridObject's color. Move asks the game
 * whether the target cell is walkable, updates the grid position at once, and then tweens a
 * rotation about the hinge edge. A blocked move plays a 10-degree wobble that snaps back on
 * completion. A successful move triggers effects and a goal check after the tween finishes.
 * IsMoving rejects new moves until the tween completes.
 */
using UnityEngine;
using DG.Tweening;

public class Cuber : MonoBehaviour {
    public bool IsOneSided;

    public Renderer Renderer;
    public MeshFilter[] ColorSymbolsMesh;
    public MeshRenderer[] ColorSymbolsRend;

    private GridObject gridObj;

    public GridObject GridObj {
        get {
            return gridObj;
        }
    }

    public float MoveDuration = 0.3f;

    private void Start() {
        gridObj = GetComponent<GridObject>();
        Material cMat = Dependencies.Get<ColorMaterialMap>().Get(gridObj.Color);
        Mesh cMesh = Dependencies.Get<ColorMeshMap>().Get(gridObj.Color);
        // One-sided cubes replace only material slot 1, so the renderer needs at least two
        // materials; the array is edited and assigned back so the renderer receives the change.
        if (IsOneSided) {
            Material[] mats = Renderer.sharedMaterials;
            mats[1] = cMat;
            Renderer.sharedMaterials = mats;
        } else {
            Renderer.sharedMaterial = cMat;
        }
        foreach (MeshFilter item in ColorSymbolsMesh) {
            item.sharedMesh = cMesh;
        }
        foreach (MeshRenderer item in ColorSymbolsRend) {
            item.sharedMaterial = cMat;
        }
    }


    public bool Move(int dirX, int dirY) {
        if (IsMoving) {
            return false;
        }

        // GridPos already holds the destination while the cube is still rolling.
        bool moveOk = gridObj.Game.IsWalkable(gridObj.GridPos.X + dirX, gridObj.GridPos.Y + dirY);
        if (moveOk) {
            gridObj.GridPos.X += dirX;
            gridObj.GridPos.Y += dirY;
        }

        // dir points from the center toward the bottom edge on the side of travel, e.g. moving +X
        // gives (0.5, -0.5, 0); that edge is the hinge, and cross(dir, up) is the edge's
        // direction.
        Vector3 dir = new Vector3(dirX, -1, dirY) * 0.5f;
        Vector3 hinge = transform.position + dir;
        Vector3 axis = Vector3.Cross(dir, Vector3.up);
        float angle = 0;
        float last = 0;
        float rotation = moveOk ? -90 : -10;
        IsMoving = true;

        // The tween animates a plain float; OnUpdate applies only the change since the previous
        // update (angle - last), so the total rotation about the hinge equals the tween's end
        // value.
        var tweener = DOTween.To(() => angle, x => angle = x, rotation, MoveDuration);
        tweener.SetEase(Ease.InSine);
        tweener.OnUpdate(() => {
            transform.RotateAround(hinge, axis, angle - last);
            last = angle;
        });
        tweener.OnComplete(() => {
            IsMoving = false;
            if (moveOk) {
                Dependencies.Get<FxManager>().CuberMove(this, gridObj.Game.GridToWorld(gridObj.GridPos.X, gridObj.GridPos.Y));
                gridObj.Game.CheckGoals();
            } else {
                // A blocked move undoes its -10 degree tip instantly by rotating +10 around the
                // same hinge.
                transform.RotateAround(hinge, axis, -rotation);
            }
        });
        return moveOk;
    }

    /// <summary>
    /// Two-sided cubes always count as color-down; a one-sided cube counts only when its local up
    /// points mostly downward (y below -0.5).
    /// </summary>
    public bool IsColorDown {
        get {
            return !IsOneSided || transform.up.y < -0.5f;
        }
    }

    public bool IsMoving {
        get;
        private set;
    }
}
