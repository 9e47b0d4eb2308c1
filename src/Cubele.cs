/*
 * Lets the player slide a line of blocks along one axis by dragging one of them, or fire a bomb or
 * rainbow block with a single press. A press in OnMouseDown2 reads which face was touched and
 * builds an invisible plane through the block, parallel to that face. It also collects the blocks
 * lying on that face's two axes by casting rays through the block. OnMouseDrag projects the
 * pointer onto the plane, picks one of those rows once the pointer has moved far enough, and
 * shifts the block with any neighbours it pushes or carries. OnMouseUp snaps the row to
 * whole-number positions and hands control back to the game master, and the game state decides
 * which of these steps may run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cubele : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 3 double as indexes into colors, into materials and into per-type counts
    /// elsewhere; Rainbow sits at 100, outside that range, and gets its look from CubeleRainbow
    /// instead.
    /// </summary>
    public enum Type
    {
        Red,
        Green,
        Blue,
        White,
        Rainbow = 100
    }

    public Type cubeType;
    public Material[] materials;
    /// <summary>
    /// Present only while the type is Rainbow; the CubeType setter adds and removes it.
    /// </summary>
    CubeleRainbow rainbow;

    Color[] colors = new Color[]{Color.red, Color.green, Color.blue, Color.white};

    Color orgColor, selectedColor;


    List<GameObject> xRow = new List<GameObject>();
    List<GameObject> yRow = new List<GameObject>();
    List<GameObject> zRow = new List<GameObject>();
    /// <summary>
    /// One of the three lists, chosen by the first drag that moves far enough; null before that and
    /// again after release.
    /// </summary>
    List<GameObject> row = null;
    Bounds bounds;

    Vector3 vmax, vmin;

    /// <summary>
    /// Set by the pressed face: xy comes from a face across the local z axis, so the drag runs in x
    /// or y; xz and yz work the same way.
    /// </summary>
    bool xy;
    bool xz;
    bool yz;


    Vector3 mousePos;

    /// <summary>
    /// Static, so one drag plane is shared by all blocks; each new press destroys any plane left
    /// over.
    /// </summary>
    static GameObject hitPlane;

    /// <summary>
    /// Screen-space gap from the pointer to the block centre, added to later pointer positions so
    /// the drag ray aims where the centre should follow rather than at the grab point.
    /// </summary>
    Vector3 mouseOffset;
    Vector3 startPosition;

    public bool destroying = false;
    /// <summary>
    /// Local position at press time; OnMouseUp counts a step only if the block ends somewhere else.
    /// </summary>
    Vector3 current;

    void Start()
    {
        // Cached before any highlight so OnMouseUp can restore it.
        orgColor = GetComponent<Renderer>().material.color;
        selectedColor = Color.yellow;
    }

    public Type CubeType
    {
        get {
            return cubeType;
        }
        // Any CubeleRainbow is dropped first, so switching away from Rainbow leaves none behind. A
        // plain type uses its theme material when one is set at that index; otherwise it gets a
        // tinted colour at alpha 200/255. For example, White (3) with only three materials falls
        // back to white at about 78% opacity.
        set {
            cubeType = value;
            if (rainbow) {
                DestroyImmediate(rainbow);
            }
            if (cubeType == Type.Rainbow) {
                rainbow = gameObject.AddComponent<CubeleRainbow>();
                rainbow.materials = materials;
            } else if (materials.Length > (int)value && materials[(int)value]) {
                gameObject.GetComponent<Renderer>().sharedMaterial = materials[(int)value];
            } else {
                Color c = colors[(int)value];
                c.a = 200f / 255f;
                gameObject.GetComponent<Renderer>().material.color = c;
            }
        }
    }

    /// <summary>
    /// Raises the mouse down event.
    /// </summary>
    public void OnMouseDown()
    {
        if (!CubeleGameMaster.i) {
            return;
        }

        // On iPhone and Android this handler stops here; OnMouseDown2 holds the press logic and is
        // public.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android) {
            return;
        }
        OnMouseDown2();
    }

    public void OnMouseDown2()
    {
        if (!CubeleGameMaster.i) {
            return;
        }

        // Any press stops the background rotation, even one that is then ignored because of pause
        // or state.
        BackGround.i.rotating = false;

        if (CubeleGameMaster.i.pausing) {
            return;
        }

        Debug.Log("OnMouseDown : " + name);
        if (CubeleGameMaster.i.State != CubeleGameMaster.GameState.Default) {
            return;
        }

        // 폭탄 아이템 사용시
        if (CubeleGameMaster.i.bomming && CubeType != Type.Rainbow) {
            // State leaves Default first, so further presses are ignored while neighbours are
            // removed. A Rainbow block pressed while bombing skips this branch and the next one,
            // and so is dragged instead.
            CubeleGameMaster.i.State = CubeleGameMaster.GameState.CheckingConnections_Waiting;
            Debug.Log("Bomming");
            CubeleGameMaster.i.OneStep();
            CubeleGameMaster.i.RemoveNeighbourCubes(this);
            return;
        }

        // 무지개 블록 클릭시
        if (CubeType == Type.Rainbow && !CubeleGameMaster.i.bomming) {
            CubeleGameMaster.i.State = CubeleGameMaster.GameState.CheckingConnections_Waiting;
            // Becomes the colour the rainbow shows at the moment of the press.
            CubeType = (Type)rainbow.GetMaterialIdx();
            CubeleGameMaster.i.OneStep();
            CubeleGameMaster.i.RemoveColorCubes(CubeType);
            return;
        }

        // From here the press starts a drag; OnMouseDrag and OnMouseUp act only in this state.
        CubeleGameMaster.i.State = CubeleGameMaster.GameState.MovingCubeles;

        // Writing material.color gives this block its own material instance, so only it turns
        // yellow.
        GetComponent<Renderer>().material.color = selectedColor;

        Debug.Log("Start Moving:" + name);
        // Half-length, in world units, of the rays that collect a row; blocks further than this
        // along the axis are missed.
        int num = 100;

        xRow.Clear();
        yRow.Clear();
        zRow.Clear();
        row = null;

        // Hit Place check
        int layerMask = 1 << LayerMask.NameToLayer("Cubele");
        mousePos = OnTouchDown.pos;

        RaycastHit hit = new RaycastHit();
        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask)) {
            // Calc mouse move direction
            Vector3 p = transform.InverseTransformPoint(hit.transform.position) -
                transform.InverseTransformPoint(hit.point);
            // p runs from the hit point to the cube centre in this block's axes, so on a unit cube
            // the pressed face puts about 0.5 on one component. A hit on the -z face gives roughly
            // (0.1, -0.2, 0.5), which sets only xy. A hit within 0.05 of an edge sets two flags.
            xy = Mathf.Abs(p.z) >= 0.45f;
            xz = Mathf.Abs(p.y) >= 0.45f;
            yz = Mathf.Abs(p.x) >= 0.45f;

            Vector3 pos = hit.transform.position;
            mouseOffset = Camera.main.WorldToScreenPoint(pos) - mousePos;

            // Create Hit Plane
            if (hitPlane) {
                DestroyImmediate(hitPlane);
            }


            // The plane primitive is 10 units wide, so a scale of 100 makes it 1000 units across.
            // Its own layer lets drag raycasts hit only it, while the Cubele-only masks ignore it.
            hitPlane = GameObject.CreatePrimitive(PrimitiveType.Plane);
            hitPlane.name = "HitPlane";
            hitPlane.transform.localScale = Vector3.one * 100;
            hitPlane.transform.position = pos;
            hitPlane.transform.rotation = hit.transform.rotation;
            hitPlane.layer = LayerMask.NameToLayer("HitPlane");
            hitPlane.GetComponent<Renderer>().enabled = Commons.SHOW_PLANE;

            startPosition = mousePos;

            // LookAt turns the plane's forward toward the pressed face's side, and the 90 degree
            // turn about its local x brings its up, which is the plane's normal, onto that
            // direction. The plane then passes through the block centre, parallel to the pressed
            // face. When two flags are set, the orientation applied later wins.
            if (xy) {
                Vector3 v = pos + hit.transform.forward * (p.z > 0 ? -1 : 1);
                hitPlane.transform.LookAt(v);
                hitPlane.transform.Rotate(Vector3.right * 90);
            }

            if (xz) {
                Vector3 v = pos + hit.transform.up * (p.y > 0 ? -1 : 1);
                hitPlane.transform.LookAt(v);
                hitPlane.transform.Rotate(Vector3.right * 90);
            }

            if (yz) {
                Vector3 v = pos + hit.transform.right * (p.x > 0 ? -1 : 1);
                hitPlane.transform.LookAt(v);
                hitPlane.transform.Rotate(Vector3.right * 90);
            }

            // Vector3.Angle returns degrees between the camera direction and the plane normal, so
            // 0 means the face is seen head-on.
            Vector3 camToPlane = (Camera.main.transform.position - hitPlane.transform.position).normalized;
			float angle = Vector3.Angle(camToPlane, hitPlane.transform.up);

			// Too oblique a view makes plane hits swing wildly, so the drag is refused. State
			// stays MovingCubeles and mouse up resets it, counting no step.
			if (angle > Commons.MOVE_ANGLE_RESTRICTION) {
				Destroy(hitPlane);
				current = this.transform.localPosition;
				return;
			}
        }

        // Search Row cubele objects
        layerMask = 1 << LayerMask.NameToLayer("Cubele");
        // A face spans two axes, so two of the three rows are collected. Each ray runs 200 units
        // through the block centre, so the block itself is included. RaycastAll returns hits in no
        // set order, which is why OnMouseDrag sorts the row.
        if (xy || xz) {
            Ray ray1 = new Ray(transform.position - transform.right * num, transform.right);
            RaycastHit[] hits = Physics.RaycastAll(ray1, num * 2, layerMask);
            foreach (RaycastHit h in hits) {
                xRow.Add(h.transform.gameObject);
            }
        }

        if (xy || yz) {
            Ray ray1 = new Ray(transform.position - transform.up * num, transform.up);
            RaycastHit[] hits = Physics.RaycastAll(ray1, num * 2, layerMask);
            foreach (RaycastHit h in hits) {
                yRow.Add(h.transform.gameObject);
            }
        }
        if (xz || yz) {
            Ray ray1 = new Ray(transform.position - transform.forward * num, transform.forward);
            RaycastHit[] hits = Physics.RaycastAll(ray1, num * 2, layerMask);
            foreach (RaycastHit h in hits) {
                zRow.Add(h.transform.gameObject);
            }
        }

        current = this.transform.localPosition;

    }

    public void OnMouseDrag()
    {
        if (!CubeleGameMaster.i) {
            return;
        }

        if (CubeleGameMaster.i.State != CubeleGameMaster.GameState.MovingCubeles) {
            return;
        }

        float num = 100;
        // Scene-view debug lines along the block's three axes; they have no gameplay effect.
        Debug.DrawLine(transform.position - transform.right * num, transform.position + transform.right * num, Color.red);
        Debug.DrawLine(transform.position - transform.up * num, transform.position + transform.up * num, Color.red);
        Debug.DrawLine(transform.position - transform.forward * num, transform.position + transform.forward * num, Color.red);
        // Without a plane, as after a press refused for its angle, nothing moves.
        if (!hitPlane) {
            return;
        }

        // Create mousePosition translation direction
        RaycastHit hit = new RaycastHit();
        Ray ray = Camera.main.ScreenPointToRay(OnTouchDown.pos + mouseOffset);

        int layerMask = 1 << hitPlane.layer;
        if (Physics.Raycast(ray, out hit, 100, layerMask)) {
            // 마우스 이동 방향
            Vector3 dir = transform.InverseTransformPoint(hit.point) - transform.InverseTransformPoint(transform.position);

            // dir is the plane hit relative to the block's current centre, measured in its own
            // axes, so each frame moves the block straight to the pointer instead of by the
            // pointer's change since the last frame. The 0.2 dead zone keeps small jitter from
            // choosing the axis.
            if (row == null && dir.magnitude < 0.2f) {
                return;
            }

            // Search Current Row
            if (row == null) {
                // The axis with the largest movement picks the row and keeps it until release; on
                // a tie the later check wins, so z beats y and y beats x.
                float max = Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y), Mathf.Abs(dir.z));
                if (Mathf.Abs(dir.x) == max) {
                    row = xRow;
                }
                if (Mathf.Abs(dir.y) == max) {
                    row = yRow;
                }
                if (Mathf.Abs(dir.z) == max) {
                    row = zRow;
                }
            }


            if (xRow == row) {
                // The other two axes are zeroed so the row slides along one line. The row is
                // sorted by position on that axis because the index arithmetic below treats index
                // distance as slot distance. The comparer scales by 10000 and truncates, so
                // positions closer than 0.0001 compare equal.
                dir.y = 0;
                dir.z = 0;
                row.Sort((GameObject a, GameObject b) => 
                    (int)(a.transform.localPosition.x * 10000 - b.transform.localPosition.x * 10000));
            }
            if (yRow == row) {
                dir.x = 0;
                dir.z = 0;
                row.Sort((GameObject a, GameObject b) => 
                    (int)(a.transform.localPosition.y * 10000 - b.transform.localPosition.y * 10000));
            }
            if (zRow == row) {
                dir.x = 0;
                dir.y = 0;
                row.Sort((GameObject a, GameObject b) => 
                    (int)(a.transform.localPosition.z * 10000 - b.transform.localPosition.z * 10000));
            }

            if (row == null) {
                return;
            }


            List<GameObject> moveCubeles = new List<GameObject>();
            // 나 자신은 무조건 움직여야 한다
            moveCubeles.Add(this.gameObject);

            int id = row.IndexOf(this.gameObject);
            // 나 자신보다 왼쪽꺼
            for (int i = id - 1; i >= 0; i--) {
                // A lower neighbour k slots away moves if the block's new position would come
                // within k units of it (a push), or if it already sits within k + 0.1 units (a
                // packed run, carried both ways). Example: block at x 0 with id 2, row[1] at -1,
                // row[0] at -3, dir.x -0.5. Since -0.5 < 0, row[1] is taken; row[0] fails both
                // -0.5 < -1 and 0 < -0.9, so it stays.
                if (xRow == row) {
                    if ((transform.localPosition + dir).x < row[i].transform.localPosition.x + (id - i) ||
                        transform.localPosition.x < row[i].transform.localPosition.x + (id - i) + 0.1f) {
                        moveCubeles.Add(row[i]);
                    }
                }
                if (yRow == row) {
                    if ((transform.localPosition + dir).y < row[i].transform.localPosition.y + (id - i) ||
                        transform.localPosition.y < row[i].transform.localPosition.y + (id - i) + 0.1f) {
                        moveCubeles.Add(row[i]);
                    }
                }
                if (zRow == row) {
                    if ((transform.localPosition + dir).z < row[i].transform.localPosition.z + (id - i) ||
                        transform.localPosition.z < row[i].transform.localPosition.z + (id - i) + 0.1f) {
                        moveCubeles.Add(row[i]);
                    }
                }
            }
            // 나 자신보다 오른쪽꺼
            for (int i = id + 1; i < row.Count; i++) {
                // Mirror image for higher neighbours, with the slot offsets subtracted.
                if (xRow == row) {
                    if ((transform.localPosition + dir).x > row[i].transform.localPosition.x - (i - id) ||
                        transform.localPosition.x > row[i].transform.localPosition.x - (i - id) - 0.1f) {
                        moveCubeles.Add(row[i]);
                    }
                }
                if (yRow == row) {
                    if ((transform.localPosition + dir).y > row[i].transform.localPosition.y - (i - id) ||
                        transform.localPosition.y > row[i].transform.localPosition.y - (i - id) - 0.1f) {
                        moveCubeles.Add(row[i]);
                    }
                }
                if (zRow == row) {
                    if ((transform.localPosition + dir).z > row[i].transform.localPosition.z - (i - id) ||
                        transform.localPosition.z > row[i].transform.localPosition.z - (i - id) - 0.1f) {
                        moveCubeles.Add(row[i]);
                    }
                }
            }
            // World positions of the whole row, kept to undo this frame's move.
            Vector3[] vectors = new Vector3[row.Count];
            for (int i = 0; i < vectors.Length; i++) {
                vectors [i] = row [i].transform.position;
            }

            // Move Cubele
            Vector3 org = transform.localPosition;

            transform.localPosition += dir;

            // Moved neighbours are placed exactly k units from the block's new position, so a
            // pushed or carried run stays packed one unit apart.
            for (int i = id - 1; i >= 0; i--) {
                if (moveCubeles.Contains(row[i])) {
                    if (xRow == row) {
                        row[i].transform.localPosition = org + dir + Vector3.left * (id - i);
                    } else if (yRow == row) {
                        row[i].transform.localPosition = org + dir + Vector3.down * (id - i);
                    } else if (zRow == row) {
                        row[i].transform.localPosition = org + dir + Vector3.back * (id - i);
                    }
                }
            }
            for (int i = id + 1; i < row.Count; i++) {
                if (moveCubeles.Contains(row[i])) {
                    if (xRow == row) {
                        row[i].transform.localPosition = org + dir - Vector3.left * (i - id);
                    } else if (yRow == row) {
                        row[i].transform.localPosition = org + dir - Vector3.down * (i - id);
                    } else if (zRow == row) {
                        row[i].transform.localPosition = org + dir - Vector3.back * (i - id);
                    }
                }
            }


            bool needToBack = false;

            // The limit is one and a half board sizes with integer division: num 4 gives 6 and num
            // 5 gives 7. If any row block's largest local coordinate passes it, the whole row goes
            // back to the saved positions.
            int n = CubeleGameMaster.i.num + CubeleGameMaster.i.num / 2;
            for (int i = 0; i < row.Count; i++) {
                Vector3 v = row[i].transform.localPosition;
                float max = Mathf.Max(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
                if (max > n) {
                    needToBack = true;
                    break;
                }
            }

            if (needToBack) {
                for (int i = 0; i < vectors.Length; i++) {
                    row [i].transform.position = vectors [i];
                }
            }


        }
    }

    public void OnMouseUp()
    {
        if (!CubeleGameMaster.i) {
            return;
        }

        if (CubeleGameMaster.i.State != CubeleGameMaster.GameState.MovingCubeles) {
            return;
        }

        Debug.Log("OnMouseUp()");
        if (hitPlane) {
            DestroyImmediate(hitPlane);
        }

        // Snaps each row block to whole numbers and skips entries destroyed during the drag. Row
        // is still null after a refused press or one that never passed the dead zone, so nothing
        // is snapped then.
        if (row != null) {
            foreach (GameObject g in row) {
                if (!g) {
                    continue;
                }
                Vector3 v = g.transform.localPosition;
                g.transform.localPosition = new Vector3(R(v.x), R(v.y), R(v.z));
            }
            xRow.Clear();
            yRow.Clear();
            zRow.Clear();
            row = null;
        }
        GetComponent<Renderer>().material.color = orgColor;

        CubeleGameMaster.i.ResetChains();

        CubeleGameMaster.i.State = CubeleGameMaster.GameState.GravityApplying;

        // Compared after snapping, so a drag that rounds back to the start counts no step.
        if (transform.localPosition != current) {
            CubeleGameMaster.i.OneStep();
        }
    }

    /// <summary>
    /// Rounds half away from zero, so -2.5 gives -3 and 2.5 gives 3. Mathf.Round alone gives 2 for
    /// 2.5, so the halves are added before flooring.
    /// </summary>
    int R(float f)
    {
        // Zero is returned directly because f / |f| would be 0 / 0. Otherwise the result is the
        // sign times the floored magnitude plus a half: -1.4 gives -1 and -1.6 gives -2.
        if (f == 0) {
            return 0;
        }
        return (int)((f / Mathf.Abs(f)) * Mathf.Floor(Mathf.Abs(f) + 0.5f));
    }
}
