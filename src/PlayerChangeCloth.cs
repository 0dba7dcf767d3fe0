/*
 * Dresses a character by merging the skinned meshes found under one or more clothing transforms
 * into a single SkinnedMeshRenderer on the body. Each clothing bone is rebound to the body
 * transform with the same name. The listed objects are hidden while the outfit is worn. Taking the
 * outfit off destroys that renderer and its merged mesh and shows the hidden objects again. A new
 * outfit replaces the previous merged mesh rather than stacking on top of it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerChangeCloth : MonoBehaviour
{
    //想隱藏的物件
    public List<GameObject> HideObject;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void TakeOffCloth()
    {
        // Removes the merged outfit renderer, so the objects hidden while an outfit was worn are
        // shown again; its combined mesh goes with it.
        var oldren = transform.GetComponent<SkinnedMeshRenderer>();
        // The merged mesh is a runtime Mesh created in ChangeCloth, so it is destroyed explicitly
        // rather than left behind when the component goes.
        if (oldren != null) Destroy(oldren.sharedMesh);
        Destroy(oldren);
        for (int i = 0; i < HideObject.Count; i++)
        {
            HideObject[i].SetActive(true);
        }
    }

    /// <summary>
    /// Single-outfit overload that uses this object's own transform as the body.
    /// </summary>
    public void ChangeCloth(Transform cloth)//更換衣服
    {
        ChangeCloth(transform, cloth);
    }

    //要改變成為的玩家角色（參數1）要更換的衣服（參數2）
    public void ChangeCloth(Transform playerBody, params Transform[] cloth)
    {
        // These early returns leave the current outfit and the HideObject states as they were.
        if (playerBody == null || cloth == null) return; //如果為空 return
        List<SkinnedMeshRenderer> renders = new List<SkinnedMeshRenderer>(); 
        for (int i = 0; i < cloth.Length; i++)
        {
            if (cloth[i] != null)
            {
                // Passing true includes inactive children, so disabled parts of a clothing prefab
                // still contribute meshes.
                renders.AddRange(cloth[i].GetComponentsInChildren<SkinnedMeshRenderer>(true));
            }
        }
        
        // With no renderer found nothing changes, and the objects in HideObject stay visible.
        if (renders.Count == 0) return;

        //抓到骨架的位置
        Transform[] playerChildTrans = playerBody.GetComponentsInChildren<Transform>();

        List<CombineInstance> combine = new List<CombineInstance>();//使用CombineInstance結構
        List<Material> mats = new List<Material>();//存放材質
        List<Transform> bones = new List<Transform>();//骨架List



        for (int i = 0; i < renders.Count; i++)
        {
            var ren = renders[i];
            CombineInstance c = new CombineInstance();
            c.mesh = ren.sharedMesh;//並且指定模型
            combine.Add(c);//combine裡面記錄mesh模型
            mats.AddRange(ren.sharedMaterials);//並且記錄材質（可能一個模型多個材質，用adrange）

            //骨架
            for (int j = 0; j < ren.bones.Length; j++)//骨架數量
            {
                for (int k = 0; k < playerChildTrans.Length; k++)
                {
                    // Bones are matched by name only and the first body transform with that name
                    // wins; a clothing bone with no matching name adds nothing to the list.
                    if (ren.bones[j].name == playerChildTrans[k].name)
                    {
                        bones.Add(playerChildTrans[k]);
                        break;
                    }
                }
            }

        }



        //至此取得骨架列表，換裝的角色取得渲染設定

        var newren = playerBody.GetComponent<SkinnedMeshRenderer>();
        if (newren == null)
        {
            newren = playerBody.gameObject.AddComponent<SkinnedMeshRenderer>();
        }

        //一個新的模型，並釋放上一套衣服合併出的模型
        Destroy(newren.sharedMesh);
        newren.sharedMesh = new Mesh();

        //combinemesh 使用combine陣列 參數2為是否合併子網格 參數3為是否使用矩陣
        newren.sharedMesh.CombineMeshes(combine.ToArray(), false, false);
        //合併完成

        newren.sharedMesh.name = cloth[0].name;//新模型名字

        //被更換的骨架
        newren.bones = bones.ToArray();
        newren.materials = mats.ToArray();//材質

        //隱藏物件
        for (int i = 0; i < HideObject.Count; i++)
        {
            HideObject[i].SetActive(false);
        }
    }

}
