/*
 * Previews avatar sprites in the editor and at runtime. Ticking refresh loads the evo0 FULMINE
 * avatar of every Rarity and Breed into sprites; ticking next or prev steps through them on this
 * object's Image.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AvatarsList:MonoBehaviour {

    public bool refresh;
    public bool next;
    public bool prev;
    public List<Sprite> sprites;
    Image avatar;
    public int index;

    /// <summary>
    /// Each bool acts as a one-shot button that is cleared when handled. Only one is handled per
    /// frame, in the order next, prev, refresh. The Image reference is set only in RecuperaAvatars,
    /// so refresh must run before next or prev.
    /// </summary>
    void Update() {

        if(next) {
            next = false;
            if(index < sprites.Count-1) {
                index++;
                avatar.sprite = sprites[index];
            }

        }
        else if(prev) {
            prev = false;
            if(index >0) {
                index--;
                avatar.sprite = sprites[index];
            }
        }
        else if(refresh) {
            refresh = false;
            RecuperaAvatars();
        }
    }

    public void RecuperaAvatars() {
        sprites = new List<Sprite>();
        avatar = this.GetComponent<Image>();
        
        foreach (Rarity rarity in System.Enum.GetValues(typeof(Rarity))) {
            foreach (Breed breed in System.Enum.GetValues(typeof(Breed))) {


                // The path uses lower-cased enum names, so asset folders must be lower case.
                // Missing sprites are skipped, and the list follows Rarity order, then Breed
                // order.
                string path = "avatar/" + rarity.ToString().ToLower() + "/" + breed.ToString().ToLower() + "/evo" + 0 + "/" + Element.FULMINE.ToString().ToLower();


                Sprite sprite = Resources.Load<Sprite>(path);
                Debug.Log(path);
                if (sprite == null)
                    continue;

                else {
                    sprites.Add(sprite);

                }
            }
        }

        // index keeps its earlier value, so it must still fall inside the reloaded list.
        avatar.sprite = sprites[index];
    }
}
