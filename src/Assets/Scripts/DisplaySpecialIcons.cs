/*
 * Shows special-skill icons at fixed locators by mapping each skill ID to a texture from the
 * passive, active or composition set. A panel is created from PanelPrefab the first time a locator
 * needs one, then reused and hidden with active = false rather than destroyed. Set with a list
 * hides everything, then fills locators in list order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特殊技の表示を行う
/// </summary>
public class DisplaySpecialIcons : MonoBehaviour {
    public Transform[] Locators;
    public Texture[] PassiveTexs;
    public Texture[] ActiveTexs;
    public Texture[] CompositionTexs;
    public GameObject PanelPrefab;

    GameObject[] panels;

    void Awake() {
        // One entry per locator; each stays null until Set first needs it.
        panels = new GameObject[Locators.Length];
    }

    /// <summary>
    /// 指定の場所に特殊技スキルを表示する。 
    /// </summary>
    /// <param name="index">スロット番号</param>
    /// <param name="id">スキルID</param>
    public void Set(int index, SpecialSkillDisplay.ID id) {
        // Out-of-range indices are ignored, so a list longer than Locators shows only its first
        // entries.
        if (0 <= index && index < Locators.Length) {
            var tex = getTexture(id);
            if (tex != null) {
                if (panels[index] == null) {
                    var obj = Instantiate(PanelPrefab) as GameObject;
                    obj.transform.parent = Locators[index];
                    obj.transform.localPosition = Vector3.zero;
                    panels[index] = obj;
                }
                panels[index].active = true;
                var rend = panels[index].GetComponent<Renderer>();
                rend.material.mainTexture = tex;
            }
            else if (panels[index] != null) {
                // An ID with no texture hides the panel already there.
                panels[index].active = false;
            }
        }
    }

    /// <summary>
    /// 全ての盤面に特殊技スキルを表示する、配列の順番で表示。
    /// </summary>
    /// <param name="idList">スキルIDの配列</param>
    public void Set(List<SpecialSkillDisplay.ID> idList) {
        ClearAll();
        for (int i = 0; i < idList.Count; i++) {
            Set(i, idList[i]);
        }
    }

    /// <summary>
    /// 全ての表示をクリアする。
    /// </summary>
    public void ClearAll() {
        for (int i = 0; i < panels.Length; i++) {
            if (panels[i] != null) {
                panels[i].active = false;
            }
        }

    }

    protected Texture getTexture(SpecialSkillDisplay.ID id) {        
        int no = 0;
        if (id == SpecialSkillDisplay.ID.None) {
            return null;
        }
        else if (id < SpecialSkillDisplay.ID.Active) {
            no = id - SpecialSkillDisplay.ID.Passive;
            return (no < PassiveTexs.Length) ? PassiveTexs[no] : null;
        }
        else if (id < SpecialSkillDisplay.ID.Composition) {
            no = id - SpecialSkillDisplay.ID.Active;
            return (no < ActiveTexs.Length) ? ActiveTexs[no] : null;
        }
        no = id - SpecialSkillDisplay.ID.Composition;
        return (no < CompositionTexs.Length) ? CompositionTexs[no] : null;
    }
}
