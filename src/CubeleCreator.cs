/*
 * Builds each round's blocks and plays the opening sequence. CreateCubes first clears the previous
 * round's blocks one at a time, sets the menu buttons and optionally shows a Ready/Go countdown.
 * It then fills a fresh Cubeles container from the tutorial, a stored stage or a random cube,
 * recolours blocks that start in same-colour groups, and flies them in. Last, it may place one
 * rainbow block in time attack and sets the game state to Default, which lets presses on the
 * blocks act.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;


/// <summary>
/// Cubele 인스턴스의 생성 및 초기화
/// </summary>
public class CubeleCreator : MonoBehaviour
{
    public Cubele cubelePrefab;
    public GameObject cubeles;
    public AudioClip assembledSound;
    public GameObject[] particlePrefabs;

    void CreateTutorial()
    {
        Tutorial t = FindObjectOfType(typeof(Tutorial)) as Tutorial;
        CubeleGameMaster.i.cubeleList = t.Create(this);
    }

    void CreateRandom()
    {
        // num comes from the session level and defaults to the current size. Coordinates start at
        // -num/2 with integer division, so num 3 spans -1 to 1 and num 4 spans -2 to 1. The camera
        // backs off 3 units per size above 3, so num 5 puts it at z -15.
        int num = SessionManager.V<int>(Commons.SESSION_LEVEL, CubeleGameMaster.i.num);
        CubeleGameMaster.i.num = num;
        int n = -num / 2;

        Camera.main.transform.position = (Vector3.forward * -9) - (Vector3.forward * (num - 3) * 3);

        List<Cubele> list = new List<Cubele>();
        int id = 0;
        for (int r = 0; r < num; r++) {
            for (int c = 0; c < num; c++) {
                for (int h = 0; h < num; h++) {
                    Cubele t = (Cubele)Instantiate(cubelePrefab, new Vector3(r + n, c + n, h + n), Quaternion.identity);
                    int i = UnityEngine.Random.Range(0, CubeleGameMaster.i.types.Length);
                    t.CubeType = CubeleGameMaster.i.types[i];
                    t.transform.parent = cubeles.transform;
                    t.name = "Cubele-" + id;
                    list.Add(t);
                    id++;
                }
            }
        }
        CubeleGameMaster.i.cubeleList = list;
    }

    /// <summary>
    /// 　지금 남아 있는 모든 블록을 지우기
    /// </summary>
    public IEnumerator DeleteRemainingCubes()
    {
        // Removes blocks one per 0.1 seconds, with a particle at each that lasts one second; a
        // missing container ends the coroutine at once.
        if (!cubeles) {
            yield break;
        }
        Cubele[] objs = cubeles.GetComponentsInChildren<Cubele>();
        foreach (Cubele c in objs) {
            // Indexes the particles by type; a Rainbow (100) block left from a round has no particle.
            if (c.CubeType != Cubele.Type.Rainbow) {
            GameObject g = (GameObject)Instantiate(particlePrefabs [(int)c.CubeType],
                              c.gameObject.transform.position, c.gameObject.transform.rotation);
            Destroy(g, 1f);
            }
            DestroyImmediate(c.gameObject);
            yield return new WaitForSeconds(0.1f);
        }
        DestroyImmediate(cubeles.gameObject);
    }

    /// <summary>
    /// 게임시작액션
    /// </summary>
    /// <returns>The cubes.</returns>
    public IEnumerator CreateCubes()
    {
        // 이전 강의로부터 피로되는 안정대기
        yield return new WaitForEndOfFrame();

        // 이전 강의로부터 모든 블롣을 지우기
        yield return StartCoroutine(DeleteRemainingCubes());

        // 테마 발리
        if (CubeleThemeManager.i && CubeleThemeManager.i.current) {
            // Set on the prefab, so every block instantiated after this carries the theme's
            // materials.
            cubelePrefab.materials = CubeleThemeManager.i.current.cubeMaterials;
        }

        // A CubeleCreateStrategy in the scene marks stage mode; it decides the menu buttons here
        // and where blocks come from below.
        CubeleCreateStrategy ccs = FindObjectOfType(typeof(CubeleCreateStrategy)) as CubeleCreateStrategy;

        // 게임의 설정. 스테지모드와 자유게임모드의 경우에 뒤로가기, 게임다시시작버튼과
        // 홈버튼, 게임다시시작버튼
        if (ccs) {
            MenuBar r = CubeleGameMaster.i.menuBar;
            r.HideAllButtons();
            r.ShowButton("back", 1, CubeleGameMaster.i.gameObject, "Stages");
            r.ShowButton("restart", 2, CubeleGameMaster.i.gameObject, "Restart");
        } else {
            MenuBar r = CubeleGameMaster.i.menuBar;
            r.HideAllButtons();
            r.ShowButton("home", 1, CubeleGameMaster.i.gameObject, "Home");
            r.ShowButton("restart", 2, CubeleGameMaster.i.gameObject, "Restart");
        }

        // 게임시작시의 액션
        bool isGameStart = SessionManager.V<bool>(Commons.SESSION_GAME_START, false);
        Debug.Log("Is Game Starting ? :" + isGameStart);
        // The countdown runs only when the session flag is set, and it clears the flag, so it
        // plays once per setting.
        if (isGameStart) {
            PopupMessage.ShowText("Ready");
            CubeleGameMaster.i.signalRed.enabled = true;
            CubeleGameMaster.i.signalGreen.enabled = false;
            yield return new WaitForSeconds(2f);

            CubeleGameMaster.i.signalGreen.enabled = true;
            PopupMessage.ShowText("Go!");
            yield return new WaitForSeconds(1f);
            CubeleGameMaster.i.signalRed.enabled = false;
            CubeleGameMaster.i.signalGreen.enabled = false;
            SessionManager.S<bool>(Commons.SESSION_GAME_START, false);
        }

        cubeles = new GameObject("Cubeles");
        // Tutorial takes precedence over stage mode, and random is the fallback. Only CreateRandom
        // updates num, so in the other modes num keeps its earlier value.
        if (CubeleGameMaster.i.isTutorial) {
            CreateTutorial();
        } else if (ccs) {
            CubeleGameMaster.i.cubeleList = ccs.Create(cubelePrefab, cubeles);
        } else {
            CreateRandom();
        }

        BackGround.target = cubeles;
        BackGround.i.rotCenter = Vector3.zero;
        BackGround.i.Rotate(new Vector3(1, 0, 1) * 45);

        // An even num leaves a random grid's middle half a unit off the origin (num 4 spans -2 to
        // 1); in that case the rotation centre moves by half a unit on every axis.
        if (CubeleGameMaster.i.num % 2 == 0) {
            BackGround.i.rotCenter = Vector3.one * 0.5f;
        }

        int layerMask = 1 << LayerMask.NameToLayer("Cubele");
        Cubele[] list = CubeleGameMaster.i.cubeleList.ToArray();

        // Recolours any block with 3 or more same-coloured blocks in range, including itself, to
        // the colour rarest around it, when that colour leaves it under 3. This repeats until a
        // full pass changes nothing; a block that no colour brings under 3 keeps its colour.
        bool repeat = true;
        while (repeat) {
            repeat = false;
            for (int k = 0; k < list.Length; k++) {
                // Counts are indexed by type number and sized by types, and the sphere's count
                // includes the block itself. A tie for fewest picks the lowest index because of
                // the strict less-than. Example: a Red block with counts Red 3, Green 1, Blue 0,
                // White 2 becomes Blue.
                int[] colors = new int[CubeleGameMaster.i.types.Length];
                Collider[] cc = Physics.OverlapSphere(list [k].transform.position,
                                    CubeleGameMaster.i.gravityArea, layerMask);
                foreach (Collider c in cc) {
                    Cubele cbl = c.gameObject.GetComponent<Cubele>();
                    colors [(int)cbl.CubeType] += 1;
                }
                if (colors [(int)list [k].CubeType] >= 3) {
                    Cubele.Type newType = Cubele.Type.Blue;
                    int minValue = int.MaxValue;
                    for (int i = 0; i < colors.Length; i++) {
                        if (colors [i] < minValue) {
                            newType = (Cubele.Type)i;
                            minValue = colors [i];
                        }
                    }
                    if (minValue < 2) {
                        list [k].CubeType = newType;
                        repeat = true;
                    }
                }
            }
        }


        Vector3[] orgPos = new Vector3[CubeleGameMaster.i.cubeleList.Count];
        Vector3[] strPos = new Vector3[CubeleGameMaster.i.cubeleList.Count];
        Cubele[] cs = new Cubele[CubeleGameMaster.i.cubeleList.Count];
        int idx = 0;
        // Each block starts at three times its local position, out from the container's origin,
        // before flying in.
        foreach (Cubele c in CubeleGameMaster.i.cubeleList) {
            cs [idx] = c;
            orgPos [idx] = c.transform.localPosition;
            strPos [idx] = c.transform.localPosition * 3;
            c.transform.localPosition = strPos [idx];
            idx++;
        }

        yield return new WaitForSeconds(0.5f);
        float duration = 0.5f;
        float t = Time.time + duration;
        // dt runs from 0 toward 1 over half a second, so with a quarter second left it is 0.5.
        // Vector3.Slerp treats positions as directions, so blocks swing in along arcs while their
        // distance shrinks. The loop exits before dt reaches 1, which is why the final exact
        // placement follows.
        while (Time.time < t) {
            for (int i = 0; i < orgPos.Length; i++) {
                float dt = duration - (t - Time.time);
                dt = dt / duration;
                cs [i].transform.localPosition = Vector3.Slerp(strPos [i], orgPos [i], dt);
            }
            yield return new WaitForEndOfFrame();
        }
        for (int i = 0; i < orgPos.Length; i++) {
            cs [i].transform.localPosition = orgPos [i];
        }

        // Range with int bounds excludes 2, so there is a one-in-two chance that one random block
        // turns Rainbow; this happens after the recolouring loop has finished.
        if (CubeleGameMaster.i.timeAttackMode && UnityEngine.Random.Range(0, 2) == 0) {
            Cubele[] list1 = CubeleGameMaster.i.cubeleList.ToArray();
            int idx2 = UnityEngine.Random.Range(0, list1.Length);
            list1 [idx2].CubeType = Cubele.Type.Rainbow;
        }

        AudioSource.PlayClipAtPoint(assembledSound, Vector3.zero);

        CubeleGameMaster.i.StartGame();
        // Set last, so presses are ignored until the blocks are in place.
        CubeleGameMaster.i.State = CubeleGameMaster.GameState.Default;
    }
}
