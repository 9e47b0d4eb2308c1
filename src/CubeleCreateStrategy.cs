/*
 * Builds a stage's blocks from the stage description saved in player preferences and frames the
 * camera around them. Start keeps one instance, and Create takes a prefab and a parent and returns
 * the new blocks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CubeleCreateStrategy : MonoBehaviour
{
    public static CubeleCreateStrategy i;

    public Stage stage;

    // Use this for initialization
    void Start()
    {
        // A second instance destroys its own GameObject, so i keeps the first.
        if (i) {
            Destroy(gameObject);
            return;
        } else {
            i = this;
        }
    }

    /// <summary>
    /// Create the specified cubelePrefab and cubeles.
    /// </summary>
    /// <returns>The create.</returns>
    /// <param name="cubelePrefab">Cubele prefab.</param>
    /// <param name="cubeles">Cubeles.</param>
    public List<Cubele> Create(Cubele cubelePrefab, GameObject cubeles)
    {
        string xml = PlayerPrefs.GetString(Commons.PREF_STAGE);

        stage = Stage.ToStage(xml);
        string[][] cb = stage.cubes;

        CubeleGameMaster.i.stageName.text = stage.stageName;

        // 세션에 넣을 것
        SessionManager.Get().session[Commons.SESSION_STAGE_ID] = stage.stageId;
        SessionManager.Get().session[Commons.SESSION_STAGE_MIN_STEPS] = stage.minSteps;

        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
        List<Cubele> list = new List<Cubele>();
        int id = 0;
        foreach (string[] vv in cb) {
            // Each entry is read as type name, then x, y, z; int.Parse and the case-sensitive
            // Enum.Parse throw on values that don't parse.
            Vector3 v = new Vector3(int.Parse(vv[1]), int.Parse(vv[2]), int.Parse(vv[3]));

            Cubele c = (Cubele)Instantiate(cubelePrefab, Vector3.zero, Quaternion.identity);
            // Set while the block has no parent, so this is its world position; assigning
            // transform.parent afterwards keeps that world spot.
            c.transform.localPosition = v;
            c.CubeType = (Cubele.Type)Enum.Parse(typeof(Cubele.Type), vv[0]);

            c.transform.parent = cubeles.transform;
            c.name = "Cubele-" + id;
            list.Add(c);
            id++;
        }
        Commons.CenteringCubes(list);

        foreach (Cubele c in list) {
            bounds.Encapsulate(c.transform.position);
        }

        // The box started as a point at the origin, so it always contains it; num is the largest
        // half-extent truncated, so extents of 2.5 give 2 and a camera z of -13.
        int num = (int)Mathf.Max(bounds.extents.x, bounds.extents.y, bounds.extents.z);
        Debug.Log("Bounds:" + bounds + ", Num:" + num);

        Camera.main.transform.position = (Vector3.forward * -9) - (Vector3.forward * num * 2);

        return list;
    }
}
