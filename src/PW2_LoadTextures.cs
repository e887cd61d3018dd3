/*
 * Loads every sprite under the Resources path Textures/Tabela plus the index, for example Tabela3,
 * replacing sprites.
 */
using UnityEngine;

public class PW2_LoadTextures {

    public Sprite[] sprites;
    public void LoadSprites(int folderIndex) {
        sprites = Resources.LoadAll<Sprite>("Textures/Tabela" + folderIndex);
    }
}
