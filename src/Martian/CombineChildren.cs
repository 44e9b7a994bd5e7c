/*
 * Merges the meshes of every MeshFilter under this object whose renderer uses the parent's
 * material into one new mesh on the parent, then deactivates the merged objects. The parent is
 * moved to the origin with identity rotation and unit scale during the merge so the localToWorld
 * matrices land in its local space, and its transform is restored afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Martian
{

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineChildren : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        combine(gameObject);
    }

    public static void combine(GameObject obj, bool mergeSubMeshes = true, bool useMatrices = true, bool hasLightmapData = false)
    {
        Transform t = obj.transform;
        // With no children there is nothing to merge, and the transform is left untouched.
        if (t.childCount == 0)
        {
            return;
        }
        Vector3 oldPos = t.position;
        Quaternion oldRot = t.rotation;
        Vector3 oldScale = t.localScale;
        t.position = Vector3.zero;
        t.rotation = Quaternion.identity;
        t.localScale = Vector3.one;
        Material myMaterial = obj.GetComponent<Renderer>().sharedMaterial;
        if (myMaterial == null)
        {
            Debug.LogError("OOPS! Missing material on CombineChildren parent: " + t);
        }

        //Filter functions to only add the same material chunks
        List<MeshFilter> filters = new List<MeshFilter>();
        // GetComponentsInChildren also returns the parent's own MeshFilter, whose renderer always
        // matches, so the parent's current mesh is merged too.
        foreach (MeshFilter filter in obj.GetComponentsInChildren<MeshFilter>())
        {

            if (filter.GetComponent<Renderer>().sharedMaterial == myMaterial)
            {
                filters.Add(filter);
            }
        }

        if (filters.Count == 0)
        {
            Debug.LogError("OOPS! No materials matching: " + myMaterial + " on " + t);
            return;
        }

        CombineInstance[] combine = new CombineInstance[filters.Count];
        for (int i = 0; i < filters.Count; i++)
        {
            combine[i].mesh = filters[i].sharedMesh;
            combine[i].transform = filters[i].transform.localToWorldMatrix;
            filters[i].gameObject.SetActive(false);
        }
        t.GetComponent<MeshFilter>().mesh = new Mesh();
        t.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, mergeSubMeshes, useMatrices, hasLightmapData);

        t.position = oldPos;
        t.rotation = oldRot;
        t.localScale = oldScale;
        // Reactivates the parent, which the loop deactivated along with the children because its
        // own filter is in the list.
        obj.SetActive(true);
    }
}

}
